using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services.Base;
using TelnoTor.Mobile.MelleMex.Services.JobParts;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class JobPartService : IJobPartService
    {
        /// <summary>
        /// The part line is deleted on the server; the stored copy goes only once the server has
        /// deleted it, so the next read of the job's parts does not bring it back.
        /// </summary>
        public async Task DeletePart(TechJobModel techJob, JobPartModel jobPart)
        {
            var isDeleted = await DependencyResolutionManager.Resolve<IJobPartsServiceClient>()
                .DeleteJobPart(techJob.JobNo, jobPart.jobline_no).ConfigureAwait(false);

            if (isDeleted)
            {
                await App.DataClient.DeleteJobPartAsync(techJob.JobNo, jobPart.jobline_no).ConfigureAwait(false);
            }
        }
    }
}
