/*
 * Gets app version details for one version code from the local SQLite cache, and refreshes them
 * from the remote service when forced, when nothing is cached, or when the cached entry was
 * refreshed before today. A successful response is stored and then read back, so the caller gets
 * the stored row. A failed or empty response leaves the old cached value, or null, as the result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class AppVersionHelper
    {
        public static async Task<AppVersion> GetVersionInfo(SQLiteClient dataClient, IMiscServiceClient client, int versionCode, bool forceReload=false)
        {
            var appVersions = await  dataClient.Get<AppVersion>().ConfigureAwait(false);
            var version = appVersions.FirstOrDefault(el=>el.VersionCode == versionCode);
            // Staleness is by calendar day: an entry fetched yesterday at 23:59 is refreshed at
            // 00:01 today.
            if (forceReload || version == null || version.ActualDate.Date < DateTime.Today)
            {
                var apiResponse = await client.GetAppVersionInfo(versionCode);
                if (apiResponse?.Result != null&&apiResponse.IsSuccess)
                {
                    version = new AppVersion(apiResponse.Result) {  ActualDate = DateTime.Now };
                    // Replaces any stored row with the same VersionCode, so the cache keeps one
                    // row per code.
                    await dataClient.Save(version, x => x.VersionCode == version.VersionCode);
                    appVersions = await dataClient.Get<AppVersion>().ConfigureAwait(false);
                    version = appVersions.FirstOrDefault(el => el.VersionCode == versionCode);
                }

            }


            return version;
        }

        public static Task OpenUpdateLinkAsync()
        {
            return Xamarin.Essentials.Launcher.OpenAsync(new Uri(Configuration.UpdateLink));
        }
    }
}
