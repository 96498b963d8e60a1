/*
 * Base view model for the screens in the jobs tab. It gives subclasses list-returning helpers for
 * cached job items and truck inventory, and sets where the tab's root navigation goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    public class JobStateBaseViewModel : BaseViewModel
    {
        protected IBillingSummaryVisibilityManager _billingSummaryVisibilityManager;
        public JobStateBaseViewModel() : base()
        {
        }

        protected JobStateBaseViewModel(IContainerProvider containerProvider) : base(containerProvider)
        {
        }

        protected async Task<List<JobItemModel>> GetJobItemsCachedAsync(Func<JobItemModel, bool> predicate = null, int? itemsToTake = null)
        {
            // Both the filter and the take count are optional and are passed to the database cache
            // unchanged. The result is copied into a list so callers get a concrete collection.
            var res = await _db.GetJobItemsCachedAsync(predicate, itemsToTake).ConfigureAwait(false);
            return res.ToList();
        }

        protected async Task<List<TruckItemModel>> GetTruckItemsAsync()
        {
            var postTruckItems = await InventoryHelper.GetTruckItemsAsync(App.empNo, false).ConfigureAwait(false);
            // Keeps an item if it has a positive quantity or has serial numbers. An item with
            // quantity 0 but with serials still counts.
            var res = postTruckItems.Where(x => x.Qty > 0 || x.AreSerialNumbersPresent);
            return res.ToList();
        }

        public override void GoToTabRoot()
        {
            // The tab root is shown first and the navigation stack is cleared after it.
            ShowViewModel<TechJobsViewModel>();
            ClearNavigationStack();
        }
    }
}
