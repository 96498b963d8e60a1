/*
 * Gets system approvals for technician jobs, in bulk from a remote source or one job at a time
 * from a remote or local source.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Managers.Base
{
    public interface ISystemApprovalManager
    {
        Task<List<SystemApproval>> GetRemoteSystemApprovals(List<TechJob> techJobs);
        Task<SystemApproval> GetRemoteSystemApproval(TechJob techJob);
        Task<SystemApproval> GetLocalSystemApproval(TechJob techJob);
    }
}
