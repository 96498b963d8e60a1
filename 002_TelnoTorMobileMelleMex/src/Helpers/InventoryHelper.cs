/*
 * Loads a technician's truck stock and the parts their jobs need, then flags jobs whose parts
 * exceed that stock. Truck items are read from the local store and synced from the remote service
 * only when none are found or a reload is requested; serial numbers already used on job parts are
 * then stripped. Job parts are read locally and fetched from the parts service only when no local
 * row matches. The missing-inventory check compares each job's part totals with truck quantities
 * and with totals across all active and assigned jobs of App.empNo.
 */
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services.JobParts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
	static class InventoryHelper
	{
		public static async Task<List<TruckItemModel>> GetTruckItemsAsync(int empNo, bool reload = false)
		{
			var truckItems = await GetLocalTruckItemModelsAsync(empNo).ConfigureAwait(false);

			// If the device is offline, SyncInventoryAsync does nothing, so the second read
			// returns the same list.
			if (truckItems.Count == 0 || reload)
			{
				await SyncInventoryAsync().ConfigureAwait(false);
				truckItems = await GetLocalTruckItemModelsAsync(empNo).ConfigureAwait(false);
			}

			// Serial numbers are removed from the items in place, so the returned value is not
			// needed here.
			await RemoveUsedSerialNumbers(truckItems);

			return truckItems;
		}

		public static async Task<List<TruckItemModel>> GetLocalTruckItemModelsAsync(int empNo)
		{
			return (await App.DataClient.GetTruckItemsAsync(empNo).ConfigureAwait(false))
				.OrderBy(el => el.Item_No)
				.ToList();
		}

		public static async Task<List<JobPartModel>> GetJobPartsAsync(int jobNo = 0)
		{
			// A jobNo of zero or less means every active job of App.empNo, with duplicate job
			// numbers removed.
			if (jobNo > 0) return await GetJobPartsAsync(new int[] { jobNo }).ConfigureAwait(false);

			return await GetJobPartsAsync((await App.DataClient.GetActiveJobsAsync(App.empNo).ConfigureAwait(false)).Select(el => el.JobNo).Distinct().ToArray()).ConfigureAwait(false);
		}

		public static async Task<List<JobPartModel>> GetJobPartsAsync(int[] jobNos)
		{
			var jobParts = await GetLocalJobPartsAsync(jobNos).ConfigureAwait(false);

			// The remote fetch happens only when no job in the array has any local part rows.
			if (jobParts.Count == 0) jobParts = await GetRemoteJobPartsAsync(jobNos).ConfigureAwait(false);

			// Only parts marked for inventory calculation are kept, whichever source they came
			// from.
			return jobParts.Where(p => p.UseInInventoryCalculation).ToList();
		}

		public static async Task<List<JobPartModel>> GetJobPartsOfActiveAndAssignedJobsAsync(DateTime? endDate = null)
		{
			// A null end date leaves the range open, so every job from today onward is included.
			endDate = endDate ?? DateTime.MaxValue;

			return await GetJobPartsAsync((await App.DataClient.GetJobNoActiveAndAssignedJobsAsync(App.empNo, DateTime.Today, endDate.Value).ConfigureAwait(false)).ToArray()).ConfigureAwait(false);
		}

		public static async Task<List<JobPartModel>> GetLocalJobPartsAsync(int[] jobNos) =>
			await App.DataClient.Get<JobPartModel>(p => jobNos.Contains(p.job_no)).ConfigureAwait(false);

		public static async Task<List<JobPartModel>> GetRemoteJobPartsAsync(int[] jobNos) => await DependencyResolutionManager.Resolve<IJobPartsServiceClient>().GetJobPartsByJobNos(jobNos).ConfigureAwait(false);

		public static Task<TechJobModel> CalculateMissingInventoriesForJobAsync(TechJobUiModel job) => Task.Run(async () =>
		{
			// Only jobs assigned today or later, or that are on-site or en route, are
			// recalculated. A null job, or any other job, is returned unchanged.
			if (job != null && (job.assign_date >= DateTime.Today || job.EmployeeStatus == "On-site" || job.EmployeeStatus == "En-Route"))
			{
				var jobList = new List<ITechJob> { job };
				// The start date is the later of the assign date and today, so an older on-site
				// job still passes the today check in the bulk method.
				var calculatedJobs = await CalculateMissingInventoriesForJobsAsync<TechJobModel>(jobList, new DateTime(Math.Max(job.assign_date.Ticks, DateTime.Today.Ticks)).Date).ConfigureAwait(false);

				if (calculatedJobs.Any())
				{
					return calculatedJobs.FirstOrDefault();
				}
			}

			return job;
		});

		public static async Task<List<T>> CalculateMissingInventoriesForJobsAsync<T>(List<ITechJob> jobs, DateTime startDate) where T : class
		{
			// For a past start date, nothing is calculated and the jobs are only cast to T.
			// Entries that are not T become null.
			if (startDate.Date < DateTime.Today) return jobs.ConvertAll(el => el as T);

			var truckItems = await GetTruckItemsAsync(App.empNo).ConfigureAwait(false);
			var jobParts = await GetJobPartsOfActiveAndAssignedJobsAsync().ConfigureAwait(false);
			// These totals cover all active and assigned jobs, including the job being checked.
			var jobPartItemNoAndTotalUsage = jobParts.GroupBy(p => p.item_no).Select(p => new { ItemNo = p.Key, Sum = p.Sum(q => q.quantity) }).ToList();

			foreach (var job in jobs.Where(el => el is TechJobModel job && !job.EmployeeStatus.Equals("Cleared")))
			{
				var j = (TechJobModel)job;
				// Both flags are reset before each pass so that results from an earlier
				// calculation do not carry over.
				j.IsMissingInventory = j.MaybeMissingInventory = false;
				foreach (var jobPartQty in jobParts.Where(p => p.job_no == j.JobNo).GroupBy(p => p.item_no).Select(p => { return new { ItemNo = p.Key, Qty = p.Sum(q => q.quantity) }; }).ToList())
				{
					var truckItemQty = truckItems.FirstOrDefault(i => i.Item_No == jobPartQty.ItemNo);
					if (truckItemQty == null)
					{
						j.IsMissingInventory = true;
						continue;
					}

					// For example, a truck qty of 5 and a job needing 3, with 7 needed across all
					// jobs, gives IsMissing false and MaybeMissing true. If the job needs 6,
					// IsMissing is true and MaybeMissing is not set for that item.
					j.IsMissingInventory = j.IsMissingInventory || jobPartQty.Qty > truckItemQty.Qty;
					var usedInOtherJobs = jobPartItemNoAndTotalUsage.FirstOrDefault(p => p.ItemNo == jobPartQty.ItemNo)?.Sum ?? 0;
					j.MaybeMissingInventory = j.MaybeMissingInventory || !j.IsMissingInventory && usedInOtherJobs > truckItemQty.Qty;
				}
			}

			return jobs.ConvertAll(el => el as T);
		}

		/// <summary>
		/// QtyRequired is added to rather than set, and changes land on the caller's item objects.
		/// When forJob is false, new rows are also added to onTruck itself.
		/// </summary>
		public static List<TruckItemModel> CalculateInventoryAvailability(List<TruckItemModel> onTruck, List<JobPartModel> parts, bool forJob)
		{
			List<TruckItemModel> current;

			if (forJob)
			{
				var items = parts.Select(el => el.item_no).ToList();
				current = onTruck.Where(el => items.Contains(el.Item_No)).ToList();
			}
			else
			{
				current = onTruck;
			}

			foreach (var part in parts)
			{
				var found = current.FirstOrDefault(itm => itm.Item_No == part.item_no);
				// A part not found on the truck gets a new row only when its billing code is ITEM.
				// Other such parts are ignored, and the int cast truncates fractional quantities.
				if (found == null && part.billing_code == BillingCode.ITEM.ToString())
				{
					var model = new TruckItemModel
					{
						Item_No = part.item_no,
						Descr = part.description,
						QtyRequired = (int)part.quantity
					};
					current.Add(model);
				}
				else if (found != null)
				{
					found.QtyRequired += (int)part.quantity;
				}
			}
			return current;
		}

		public static async Task<ICollection<TruckItemModel>> RemoveUsedSerialNumbers(List<TruckItemModel> truckItems)
		{
			var usedSerialNumbers = await App.DataClient.GetUsedSerialNumbersFromJobParts(App.empNo).ConfigureAwait(false);

			if (!usedSerialNumbers.Any()) return truckItems;

			foreach (var item in truckItems)
			{
				// Item numbers and serials match case-insensitively, and items with no serial list
				// are skipped.
				item.SerialNumbers?.RemoveAll(x => usedSerialNumbers.Where(t => t.item_no.Equals(item.Item_No, StringComparison.CurrentCultureIgnoreCase)).Any(sn => sn.newItemSerialNo.Equals(x, StringComparison.CurrentCultureIgnoreCase)));
			}

			return truckItems;
		}

		public static async Task SyncInventoryAsync()
		{
			if (!App.isOnline) return;

			var lastModel = await App.DataClient.GetLastUpdatedTruckItem(App.empNo).ConfigureAwait(false);
			// The sync is incremental from the newest local row's ActualDate. With no local rows,
			// MinValue asks for everything.
			var result = await DependencyResolutionManager.Resolve<IJobPartsServiceClient>().SyncTruckItems(lastModel?.ActualDate ?? DateTime.MinValue).ConfigureAwait(false);

			// Rows returned with EmpNo 0 are stamped with the current employee so that local
			// queries by empNo find them.
			result.Where(el => el.EmpNo == 0).ForEach(el => el.EmpNo = App.empNo);

			await App.DataClient.SaveAll(result).ConfigureAwait(false);
		}
	}
}
