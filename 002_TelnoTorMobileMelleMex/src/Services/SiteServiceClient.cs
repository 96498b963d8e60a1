/*
 * Reads sites from the Site.svc endpoints and hands local site edits to the separately resolved
 * post-data client rather than posting them itself. Each read appends its number to the query as a
 * fragment that starts with an ampersand.
 */
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class SiteServiceClient : TechMobileClient, ISiteServiceClient
    {
        protected override string ApiUrl => "api/Site.svc/";

        public async Task<Site> GetSiteAsync(int siteNo)
        {
            var result = await GetObjectFromService<ApiResponse<Site>>("GetSite", $"&siteNo={siteNo}");
            // The null-conditional means a missing response object gives the caller null rather
            // than an exception.
            return result?.Result;
        }

        public Task<List<Site>> GetSitesByCustNoForNewJobAsync(int custNo)
        {
            return GetListFromServiceAsync<Site>("GetSitesByCustNoForNewJob", $"&custNo={custNo}");
        }

        public async Task<bool> UpdateSiteAsync(SiteLocal siteLocal)
        {
            // The post client is resolved on each call. The result of this method is whatever
            // PostObjectTask reports, and the posting code is given both the Toast and
            // Notification flags.
            return await DependencyResolutionManager.Resolve<IPostDataServiceClient>()
                .PostObjectTask(siteLocal, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification).ConfigureAwait(false);
        }
    }
}
