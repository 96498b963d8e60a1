/*
 * Fetches phone types changed since a date, converted to UTC, from a new ContactServiceClient.
 * Each one is saved locally, matched against existing rows by phonetype_id.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
	internal class PhoneTypesSynchronizer : IItemsSynchronizer<PhoneTypeModel>
    {
        public string Code => "phone_type";

        public async Task<List<PhoneTypeModel>> GetItems(DateTime date)
        {
            return await new ContactServiceClient().GetPhoneTypesSinceChangeDate(date.ToUniversalTime());
        }

        public async Task SaveItems(List<PhoneTypeModel> items)
        {
            foreach (var item in items)
            {
                // The expression passed to Save compares on this item's phonetype_id. Items are
                // saved one at a time, in list order, each awaited before the next.
                Expression<Func<PhoneTypeModel, bool>> expression = x => x.phonetype_id == item.phonetype_id;
                await App.DataClient.Save(item, expression);
            }
        }
    }
}
