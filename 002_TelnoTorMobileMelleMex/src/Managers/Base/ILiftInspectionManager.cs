using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Managers.Base
{
    /// <summary>
    /// Lift inspections of a job: fetched from the server and kept in the local database.
    /// </summary>
    public interface ILiftInspectionManager
    {
        Task<List<LiftInspectionDoc>> GetLiftinspectionsFromServer(int jobNo, int jobSeqNo);

        Task SaveLiftInspectionDocToLocalDb(LiftInspectionDoc liftInspection);

        Task SyncLiftInspectionsWithLocalDb(List<LiftInspectionDoc> remoteLiftInspections, int jobNo, int jobSeqNo);
    }
}
