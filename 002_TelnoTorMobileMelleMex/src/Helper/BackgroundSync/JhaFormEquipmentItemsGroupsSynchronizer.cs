/*
 * Background-sync handler for the JHA form's protective equipment groups. GetItems asks the JHA
 * form service for groups changed since a date, and SaveItems writes the returned list to the
 * local database. Code identifies this item kind to the sync.
 */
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
    /// Synchronizes the groups of the JHA form's protective equipment, each stored under its Id.
    /// </summary>
    class JhaFormEquipmentItemsGroupsSynchronizer : IItemsSynchronizer<JhaFormEquipmentItemGroupModel>
    {
        public string Code => ItemToSyncConsts.JhaFormEquipmentItemsGroups;

        public Task<List<JhaFormEquipmentItemGroupModel>> GetItems(DateTime date)
        {
            // The date is sent in UTC; a Local or Unspecified date is converted from local time
            // first.
            return DependencyResolutionManager.Resolve<IJhaFormServiceClient>().GetJhaFormChangedEquipmentItemsGroups(date.ToUniversalTime());
        }

        public Task SaveItems(List<JhaFormEquipmentItemGroupModel> items)
        {
            return App.DataClient.SaveAll(items);
        }
    }
}
