/*
 * Code-behind for a BaseJobPage subclass whose constructor loads the page's XAML-defined layout.
 */
namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    public partial class JobHistoryPage : BaseJobPage
    {
        public JobHistoryPage()
        {
            InitializeComponent();
        }
    }
}
