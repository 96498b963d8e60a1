/*
 * Page deriving from BaseJobPage; its constructor only loads the XAML-defined layout.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    public partial class JobCommentPage : BaseJobPage
    {
        public JobCommentPage()
        {
            InitializeComponent();
        }
    }
}
