/*
 * Code-behind for a BaseJobPage subclass whose constructor loads the page's XAML-defined layout.
 */
namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    public partial class PreviousJobsCommentsPage : BaseJobPage
    {
        public PreviousJobsCommentsPage()
        {
            InitializeComponent();
        }
    }
}
