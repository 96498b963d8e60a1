/*
 * Fetches equipment locations changed since a date and writes them to the local store, matching
 * rows by equiploc_id. The service client comes from the dependency resolver, while the contact
 * synchronizers construct theirs directly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    class EquipmentLocationsSynchronizer : IItemsSynchronizer<EquipmentLocationModel>
    {
        public string Code => "equipment_location";

        public async Task<List<EquipmentLocationModel>> GetItems(DateTime date)
        {
            return await DependencyResolutionManager.Resolve<IZoneServiceClient>().GetEquipmentLocationsSinceChangeDate(date.ToUniversalTime());
        }

        public async Task SaveItems(List<EquipmentLocationModel> items)
        {
            foreach (var item in items)
            {
                // Each save is awaited before the next one starts.
                await App.DataClient.Save(item, x => x.equiploc_id == item.equiploc_id);
            }
        }
    }
}
