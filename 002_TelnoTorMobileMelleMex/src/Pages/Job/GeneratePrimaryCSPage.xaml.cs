/*
 * Job page that overrides SetTemplate with an empty body, so nothing runs at that step.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{

    public partial class GeneratePrimaryCSPage : BaseJobPage
    {
        public GeneratePrimaryCSPage()
        {
            InitializeComponent();

        }

        protected override void SetTemplate()
        {
        }
    }
}
