/*
 * Declares asynchronous SystemApproval retrieval, either for a list of TechJob objects or for a
 * single TechJob.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Services.Base
{
    public interface ISystemApprovalServiceClient
    {
        Task<List<SystemApproval>> GetSystemApprovals(List<TechJob> techJobs);

        Task<SystemApproval> GetSystemApproval(TechJob techJob);
    }
}
