using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// Arrival signature taken as a step of setting the job on-site, after the JHA form; it opens
    /// in a modal that cannot be closed, so it shows no back button either.
    /// </summary>
    class JobSignatureArrivalForOnsiteStatusViewModel : JobSignatureArrivalViewModel
    {
        public JobSignatureArrivalForOnsiteStatusViewModel(TechJobModel job) : base(job)
        {
            HasShowBackButton = false;
        }
    }
}
