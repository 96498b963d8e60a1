/*
 * Declares asynchronous site access: reading one Site by number, sending a SiteLocal back with a
 * bool result, and listing a customer's sites.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TechPortal.Common.Models;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface ISiteServiceClient
    {
        Task<Site> GetSiteAsync(int siteNo);

        Task<bool> UpdateSiteAsync(SiteLocal siteLocal);

        Task<List<Site>> GetSitesByCustNoForNewJobAsync(int custNo);
    }
}
