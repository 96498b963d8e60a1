/*
 * Pulls job items changed since a given date from the job-parts service and writes them to the
 * local database. When the server reports more than 500 changes, the items are fetched in pages of
 * 500. RemoveInactiveItems deletes local rows whose active flag is 0.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services.JobParts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    internal class JobItemsSynchronizer : IItemsSynchronizer<JobItemModel>
    {
        public string Code => "item";

        public async Task<List<JobItemModel>> GetItems(DateTime date)
        {
            // Converting to UTC here means the count call and every page request use the same UTC
            // date.
            date = date.ToUniversalTime();
            var client = DependencyResolutionManager.Resolve<IJobPartsServiceClient>();

            var updateCount = await client.GetItemCntSinceChangeDate(date);
            if (updateCount > 0)
            {
                Func<DateTime,int,int,Task<List<JobItemModel>>> getChangedItems = (changedDate, fromIndex, count) => client.GetChangedItems(changedDate, fromIndex, count);
                // At 500 or fewer changes, a single request fetches them all.
                if (updateCount <= 500)
                    return await getChangedItems(date, 0, updateCount).ConfigureAwait(false);

                var items = new List<JobItemModel>();
                // Example: 1,201 changes gives Ceiling(2.402) = 3 pages, starting at offsets 0,
                // 500 and 1000, each asking for 500.
                var parts = Math.Ceiling(updateCount / 500d);
                for (var i = 0; i < parts; i++)
                    items.AddRange(await getChangedItems(date, i * 500, 500));

                return items;
            }

            return new List<JobItemModel>();
        }

        public virtual async Task SaveItems(List<JobItemModel> items)
        {
            foreach (var item in items)
                await App.DataClient.SaveOrSkip(item);
        }

        public async Task RemoveInactiveItems()
        {
            var inactiveItems = await App.DataClient.Get<JobItemModel>(x => x.IsActiveSqlInt == 0, false).ConfigureAwait(false);
            await App.DataClient.DeleteAll(inactiveItems, "SqliteJobItem", "_id").ConfigureAwait(false);
        }
    }
}
