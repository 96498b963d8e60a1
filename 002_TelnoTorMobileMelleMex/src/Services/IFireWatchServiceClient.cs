/*
 * Fire watch records keyed by job, employee and sequence number: fetch one, update one from a
 * local model with a bool result, or complete one if it exists.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface IFireWatchServiceClient
    {
        Task<FireWatchModel> GetFireWatchAsync(int jobNo, int empNo, int seqNo);
        Task<bool> UpdateFireWatchAsync(FireWatchUpdateLocal fireWatch);
        Task CompleteFireWatchIfExistAsync(int jobNo, int empNo, int seqNo);
    }
}
