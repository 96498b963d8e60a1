/*
 * Appends load-more entries to a grouped list's items source as one extra group.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class BunchedGroupedListView : BunchedListView
    {
        protected override void AddLoadItems()
        {
            if (!(ItemsSource is IList itemsList))
                return;

            if (LoadAllBunches || LoadedBunches < 1 || LoadedBunches >= NumberOfBunches)
                return;

            var loadItems = new List<BunchedListViewLoadItem>() { new BunchedListViewLoadItem(LoadAllBunchesTitle) };

            // With 3 bunches and 1 loaded, both entries appear; with 2 loaded, only load-all, as
            // the next bunch is last.
            if (LoadedBunches != (NumberOfBunches - 1))
                loadItems.Insert(0, new BunchedListViewLoadItem(LoadNextBunchTitle));

            // A constant key puts every entry in one group, which Single extracts.
            itemsList.Add(loadItems.GroupBy(x => "---").Single());
        }
    }
}
