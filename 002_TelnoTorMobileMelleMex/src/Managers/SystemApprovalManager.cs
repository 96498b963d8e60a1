/*
 * Reads system approvals for tech jobs from the local store or the approval service. After each
 * remote fetch it writes the fetched approvals into the local store. SynchronizeSystemApprovals
 * matches rows by job number and system number, so a fetched approval takes the Id of the stored
 * row for the same pair.
 */
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Services.Base;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class SystemApprovalManager : ISystemApprovalManager
    {
        private readonly SQLiteClient _db = App.DataClient;
        private readonly ISystemApprovalServiceClient _systemApprovalServiceClient;

        public SystemApprovalManager()
        {
            _systemApprovalServiceClient = DependencyResolutionManager.Resolve<ISystemApprovalServiceClient>();
        }

        public async Task<SystemApproval> GetLocalSystemApproval(TechJob techJob)
        {
            return await _db.GetSystemApprovalForJob(techJob).ConfigureAwait(false);
        }

        public async Task<SystemApproval> GetRemoteSystemApproval(TechJob techJob)
        {
            var sysApproval = await _systemApprovalServiceClient.GetSystemApproval(techJob).ConfigureAwait(false);
            // A null approval becomes an empty list, so the sync still runs for this job with no
            // fetched rows, and null is returned to the caller.
            var sysApprovals = sysApproval != null ? new List<SystemApproval> { sysApproval } : new List<SystemApproval>();
            await SynchronizeSystemApprovals(sysApprovals, new List<TechJob> { techJob }).ConfigureAwait(false);
            return sysApproval;
        }

        public async Task<List<SystemApproval>> GetRemoteSystemApprovals(List<TechJob> techJobs)
        {
            var sysApprovals = await _systemApprovalServiceClient.GetSystemApprovals(techJobs).ConfigureAwait(false);
            await SynchronizeSystemApprovals(sysApprovals, techJobs).ConfigureAwait(false);
            return sysApprovals;
        }

        private async Task SynchronizeSystemApprovals(List<SystemApproval> sysApprovals, List<TechJob> techJobs)
        {
            // With no jobs there is nothing to scope the match, so nothing is written. A null
            // approval list is treated as empty, and null entries are skipped before mapping.
            if (techJobs == null || !techJobs.Any()) return;
            if (sysApprovals == null) sysApprovals = new List<SystemApproval>();

            var mappedSysApprovals = AutoMapper.Map<List<SystemApprovalSqlModel>>(sysApprovals.Where(x => x != null).ToList());
            // Loads every stored approval, then narrows the list in memory to those whose job and
            // system pair belongs to one of the given jobs.
            var localSysApprovals = (await _db.Get<SystemApprovalSqlModel>().ConfigureAwait(false))
                .Where(s => techJobs.Any(j => j.JobNo == s.JobNo && j.systemNo == s.SystemNo))
                .ToList();

            foreach (var item in mappedSysApprovals)
            {
                // Copying the stored Id onto the mapped row makes the saved row carry the existing
                // record's Id for that job and system.
                var entity = localSysApprovals.FirstOrDefault(x => x.JobNo == item.JobNo && x.SystemNo == item.SystemNo);
                if (entity != null)
                    item.Id = entity.Id;
            }

            await _db.SaveAll(mappedSysApprovals, localSysApprovals).ConfigureAwait(false);
        }
    }
}
