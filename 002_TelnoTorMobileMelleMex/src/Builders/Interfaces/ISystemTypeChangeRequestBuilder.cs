using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;

namespace TelnoTor.Mobile.MelleMex.Builders.Interfaces
{
    /// <summary>
    /// Builds the request that changes a system's type on a job's site.
    /// </summary>
    public interface ISystemTypeChangeRequestBuilder
    {
        SystemTypeChangeRequestLocal Build(TechJobModel techJob, int systemNo, string systemTypeId,
            string systemType, int empNo, bool isOnline, int? employeeActionNo = default);
    }
}
