/*
 * Background sync source for Mdn upgrade offers, registered under the code "3g_resolution". It
 * fetches offers since a local time converted to UTC and hands the whole list to storage in one
 * call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Helper.BackgroundSync;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helpers.BackgroundSync
{
    public class MdnResolutionsSynchronizer : IItemsSynchronizer<ResolutionModel>
    {
        private IResolutionServiceClient _client = DependencyResolutionManager.Resolve<IResolutionServiceClient>();

        public string Code => "3g_resolution";

        public Task<List<ResolutionModel>> GetItems(DateTime date)
        {
            return _client.GetMdnUpgradeOffersSinceFromDateAsync(date.ToUniversalTime());
        }

        public Task SaveItems(List<ResolutionModel> items)
        {
            // Saved as one batch with no match key, unlike the per-Code replacement used for job
            // requests.
            return App.DataClient.SaveAll(items);
        }
    }
}
