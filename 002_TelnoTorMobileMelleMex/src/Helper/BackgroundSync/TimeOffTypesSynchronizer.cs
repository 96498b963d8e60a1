using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    /// <summary>
    /// Brings the time-off types the As400 time out offers: the service gives them all, whatever
    /// the date; each is stored active under its Id.
    /// </summary>
    internal class TimeOffTypesSynchronizer : IItemsSynchronizer<TimeOffTypeModel>
    {
        public string Code => ItemToSyncConsts.TimeOffTypes;

        public Task<List<TimeOffTypeModel>> GetItems(DateTime date)
        {
            return DependencyResolutionManager.Resolve<ITimeCardServiceClient>().GetTimeOffTypes();
        }

        public Task SaveItems(List<TimeOffTypeModel> items)
        {
            items.ForEach(el => el.IsActive = true);
            return App.DataClient.SaveAll(items);
        }
    }
}
