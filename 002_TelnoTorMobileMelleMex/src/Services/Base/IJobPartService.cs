/*
 * Declares one asynchronous operation that takes a TechJobModel and a JobPartModel and returns no
 * value.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.Services.Base
{
    public interface IJobPartService
    {
        Task DeletePart(TechJobModel techJob, JobPartModel jobPart);
    }
}
