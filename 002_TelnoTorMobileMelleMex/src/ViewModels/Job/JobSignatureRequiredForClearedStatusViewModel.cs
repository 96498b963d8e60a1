/*
 * Signature page used when a job needs a signature to reach cleared status. When the technician
 * says the customer cannot sign, it first posts a resolution for the job and then runs the base
 * can't-sign handling.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    class JobSignatureRequiredForClearedStatusViewModel : JobSignatureViewModel
    {
        public JobSignatureRequiredForClearedStatusViewModel(TechJobModel job) : base(job)
        {
        }

        async Task SendResolution()
        {
            IPostDataServiceClient service = DependencyResolutionManager
                .Resolve<IPostDataServiceClient>();

            // Carries the job's number and sequence number with a fixed resolution code.
            JobResolutionLocal jobResolutionModel = new JobResolutionLocal
                {JobNo = techJob.JobNo, seqNo = techJob.seqNo, resolution = "T2"};

            // The post is set to notify by both toast and notification.
            await service.PostObjectTask(jobResolutionModel,
                PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false);
        }

        protected override async Task OnCanNotSign()
        {
            // Runs before the base handling. If posting throws, the base can't-sign step is
            // skipped.
            await SendResolution();
            await base.OnCanNotSign();
        }
    }
}
