using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;

#pragma warning disable CS0164
#pragma warning disable CS0169
#pragma warning disable CS0414
#pragma warning disable CS0649

namespace TelnoTor.Mobile.MelleMex.ViewModels.JobStatus
{
	internal class JhaFormForOnsiteStatusViewModel : JhaFormViewModel
	{
		public JhaFormForOnsiteStatusViewModel(TechJobModel job) : base(job)
		{
		}

		public override Task BackAsync()
		{
			return ShowViewModelAsync<JobSignatureArrivalForOnsiteStatusViewModel>(techJob);
		}

        public override async Task CloseModalAsync()
        {
            // Back and close both lead to the arrival signature step for the same job rather than
            // to the previous page.
            await base.CloseModalAsync();

            // The signature step opens as a modal that cannot be closed, so the technician cannot
            // skip it after leaving the form. The form's page has left the modal stack, so the
            // page still shown opens it.
            await App.CurrentViewModel.ShowNonClosableModalNavViewModelAsync<JobSignatureArrivalForOnsiteStatusViewModel>(null, techJob);
        }
    }
}
