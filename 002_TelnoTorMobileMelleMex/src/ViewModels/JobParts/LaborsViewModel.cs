/*
 * Loads the job's items from the cache and keeps only those whose billing code is not the ITEM
 * value. The result is stored as JobItems and as the inventory-item list UIJobItems. IsBusy is set
 * for the load and cleared in finally, and any failure is reported instead of thrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;

#pragma warning disable CS0164

namespace TelnoTor.Mobile.MelleMex.ViewModels.JobParts
{
    internal class LaborsViewModel: JobItemsViewModel
    {
        public LaborsViewModel()
        {
            SearchResultTakeSuggests = 1;
            IsShowingJobItems = true;
        }

        protected override async Task GetDataAsync()
        {
            try
            {
                IsBusy = true;
                var list = await GetJobItemsCachedAsync(GetFilter());

                JobItems = list;

                UIJobItems = JobItems.Cast<IInventoryItem>().ToList();
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        protected override Func<JobItemModel, bool> GetFilter()
        {
            // The enum is compared by its member name, so a stored BillingCode must spell ITEM
            // exactly to be left out.
            return x => x.BillingCode != BillingCode.ITEM.ToString();
        }
    }
}
