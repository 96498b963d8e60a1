/*
 * Fetches contact authority levels changed since a date from the contact service and writes them
 * to the local store, matching each stored row by auth_id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    class AuthorityLevelsSynchronizer : IItemsSynchronizer<ContactAuthorityLevelModel>
    {
        public string Code => "authority";

        public async Task<List<ContactAuthorityLevelModel>> GetItems(DateTime date)
        {
            return await new ContactServiceClient().GetAuthorityLevelsSinceChangeDate(date.ToUniversalTime());
        }

        public async Task SaveItems(List<ContactAuthorityLevelModel> items)
        {
            foreach (var item in items)
            {
                // Each save is awaited in turn, so items are written one after another in list
                // order.
                await App.DataClient.Save(item, x => x.auth_id == item.auth_id);
            }
        }
    }
}
