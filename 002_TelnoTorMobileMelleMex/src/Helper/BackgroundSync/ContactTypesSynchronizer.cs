/*
 * Fetches contact types changed since a date from the contact service and writes each one to the
 * local store, matching stored rows by ctactype_id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    class ContactTypesSynchronizer : IItemsSynchronizer<ContactTypeModel>
    {
        public string Code => "contact_type";

        public async Task<List<ContactTypeModel>> GetItems(DateTime date)
        {
            // The local date is converted to UTC before it is sent as the change cutoff.
            return await new ContactServiceClient().GetContactTypesSinceChangeDate(date.ToUniversalTime());
        }

        public async Task SaveItems(List<ContactTypeModel> items)
        {
            foreach (var item in items)
            {
                await App.DataClient.Save(item, x => x.ctactype_id == item.ctactype_id);
            }
        }
    }
}
