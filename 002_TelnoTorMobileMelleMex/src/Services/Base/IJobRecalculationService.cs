/*
 * Declares one asynchronous operation on a TechJobModel that returns no value.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.Services.Base
{
    public interface IJobRecalculationService
    {
        Task SetRecalculationStatusFalse(TechJobModel techJob);
    }
}
