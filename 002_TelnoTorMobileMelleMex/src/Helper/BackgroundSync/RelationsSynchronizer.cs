/*
 * Fetches contact relations changed since a date, converted to UTC, from a new
 * ContactServiceClient. Each one is saved locally, matched against existing rows by relation_id.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
	internal class RelationsSynchronizer : IItemsSynchronizer<ContactRelationModel>
    {
        public string Code => "relation";

        public async Task<List<ContactRelationModel>> GetItems(DateTime date)
        {
            return await new ContactServiceClient().GetRelationsSinceChangeDate(date.ToUniversalTime());
        }

        public async Task SaveItems(List<ContactRelationModel> items)
        {
            foreach (var item in items)
            {
                // The expression passed to Save compares on this item's relation_id. Items are
                // saved one at a time, in list order, each awaited before the next.
                Expression<Func<ContactRelationModel, bool>> expression = x => x.relation_id == item.relation_id;
                await App.DataClient.Save(item, expression);
            }
        }
    }
}
