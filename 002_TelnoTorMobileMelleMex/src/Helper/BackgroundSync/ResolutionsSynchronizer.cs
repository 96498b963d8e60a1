/*
 * Fetches job resolutions changed since a date, converted to UTC, through the event-history client
 * resolved from DependencyResolutionManager. The whole list is stored with a single SaveAll call
 * instead of per item.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    internal class ResolutionsSynchronizer : IItemsSynchronizer<JobResolutionModel>
    {
        public string Code => "resolution";

        public async Task<List<JobResolutionModel>> GetItems(DateTime date)
        {
            return await DependencyResolutionManager.Resolve<IEventHistoryServiceClient>().GetChangedResolutions(date.ToUniversalTime());
        }

        public async Task SaveItems(List<JobResolutionModel> items)
        {
            await App.DataClient.SaveAll(items);
        }
    }
}
