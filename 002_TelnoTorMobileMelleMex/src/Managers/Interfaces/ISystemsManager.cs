/*
 * Works per job and site: fetches remote system information and saves it, reads it back locally,
 * and checks whether a system type update is required. A further check returns a SystemUpdateInfo
 * rather than a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.DTO;

namespace TelnoTor.Mobile.MelleMex.Managers.Interfaces
{
    public interface ISystemsManager
    {
        Task GetAndSaveRemoteSystemsInfoAsync(int jobNo, int siteNo);
        Task<List<SystemInfoModel>> GetLocalSystemsInfoAsync(int jobNo, int siteNo);
        Task<bool> IsSystemTypeUpdateRequiredAsync(int jobNo, int siteNo);
        Task<SystemUpdateInfo> IsAllRequiredSystemsUpdatedAsync(int jobNo, int siteNo);
    }
}
