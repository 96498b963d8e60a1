/*
 * Fetches changed Jha form equipment items and stores them keyed by both Id and LangId. It can
 * also purge locally stored items whose IsActive flag is false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    class JhaFormEquipmentItemsSynchronizer : IItemsSynchronizer<JhaFormEquipmentItemModel>
    {
        public string Code => "jha_form_item";

        public Task<List<JhaFormEquipmentItemModel>> GetItems(DateTime date)
        {
            // The service task is returned without being awaited here, so any exception surfaces
            // when the caller awaits it.
            return DependencyResolutionManager.Resolve<IJhaFormServiceClient>().GetJhaFormChangedEquipmentItems(date.ToUniversalTime());
        }

        public async Task SaveItems(List<JhaFormEquipmentItemModel> items)
        {
            foreach (var item in items)
            {
                // The key has two parts because the same Id can be stored once per language.
                // Matching on Id alone would hit another language's row.
                await App.DataClient.Save(item, x => x.Id == item.Id && x.LangId == item.LangId);
            }
        }

        public async Task RemoveInactiveItems()
        {
            var inactiveItems = await App.DataClient
                .Get<JhaFormEquipmentItemModel>(x => x.IsActive == false, false)
                .ConfigureAwait(false);

            await App.DataClient.DeleteAll(inactiveItems, "SqliteJhaFormEquipmentItem",
                nameof(JhaFormEquipmentItemModel.Id)).ConfigureAwait(false);
        }
    }
}
