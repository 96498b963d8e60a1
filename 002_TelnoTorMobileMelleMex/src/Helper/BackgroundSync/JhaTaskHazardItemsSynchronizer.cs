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
    /// Synchronizes the JHA form's tasks, hazards and solutions, stored once per Id and LangId as
    /// the equipment items are.
    /// </summary>
    class JhaTaskHazardItemsSynchronizer : IItemsSynchronizer<JhaTaskHazardItemModel>
    {
        public string Code => ItemToSyncConsts.JhaTaskHazardItems;

        public Task<List<JhaTaskHazardItemModel>> GetItems(DateTime date)
        {
            return DependencyResolutionManager.Resolve<IJhaFormServiceClient>().GetJhaFormChangedTaskHazardItems(date.ToUniversalTime());
        }

        public async Task SaveItems(List<JhaTaskHazardItemModel> items)
        {
            foreach (var item in items)
            {
                await App.DataClient.Save(item, x => x.Id == item.Id && x.LangId == item.LangId);
            }
        }
    }
}
