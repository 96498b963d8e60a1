/*
 * Fetches system information for a job at a site from the systems service, stores it locally, and
 * answers update questions from the stored copy. Both the service client and the store come in
 * through the constructor, and every query is scoped by job number and site number.
 */
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Models.DTO;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class SystemsManager : ISystemsManager
    {
        private readonly ISystemsServiceClient _systemsServiceClient;
        private readonly SQLiteClient _storageClient;

        public SystemsManager(ISystemsServiceClient systemsServiceClient, SQLiteClient storageClient)
        {
            _systemsServiceClient = systemsServiceClient;
            _storageClient = storageClient;
        }

        public async Task GetAndSaveRemoteSystemsInfoAsync(int jobNo, int siteNo)
        {
            var systemInfo = await _systemsServiceClient.GetSystemsInfoForSiteAsync(jobNo, siteNo).ConfigureAwait(false);
            // Passes a predicate for this job and site together with the fetched list, so the save
            // is scoped to that pair.
            await _storageClient.SaveAll(systemInfo, x => x.JobNo == jobNo && x.SiteNo == siteNo).ConfigureAwait(false);
        }

        public Task<List<SystemInfoModel>> GetLocalSystemsInfoAsync(int jobNo, int siteNo)
        {
            return _storageClient.Get<SystemInfoModel>(x => x.JobNo == jobNo && x.SiteNo == siteNo);
        }

        public async Task<bool> IsSystemTypeUpdateRequiredAsync(int jobNo, int siteNo)
        {
            var systemsInfo = await GetLocalSystemsInfoAsync(jobNo, siteNo).ConfigureAwait(false);
            return systemsInfo.Any(x => x.IsSysTypeUpdateRequired);
        }

        public async Task<SystemUpdateInfo> IsAllRequiredSystemsUpdatedAsync(int jobNo, int siteNo)
        {
            var systemsInfo = await GetLocalSystemsInfoAsync(jobNo, siteNo).ConfigureAwait(false);
            // A system counts against either flag only when it requires a type update. One such
            // system with its type updated but images not uploaded yields (true, false), and no
            // stored systems yields (true, true).
            var isSystmTypeUpdated = !systemsInfo.Any(x => x.IsSysTypeUpdateRequired && !x.IsSysTypeUpdated);
            var typeImagesUploaded = !systemsInfo.Any(x => x.IsSysTypeUpdateRequired && !x.AreSystemImagesUploaded);
            return new SystemUpdateInfo(isSystmTypeUpdated, typeImagesUploaded);
        }
    }
}
