/*
 * Declares asynchronous job part and item access: deleting and reading parts per job, paged reads
 * of active or changed items, pricing an item, and reading truck items, system configurations and
 * issue types. Parts and configurations come in single and batch forms, and the batch forms take
 * arrays of numbers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services.JobParts
{
    internal interface IJobPartsServiceClient
    {
        Task<bool> DeleteJobPart(int jobNo, int jobPartNo);

        /// <summary>
        /// A paged read by start index and window size; GetActiveItemsCount returns the total to
        /// compare fromIndex against.
        /// </summary>
        Task<List<JobItemModel>> GetActiveItemsIndexed(int fromIndex, int count);

        Task<int> GetActiveItemsCount();

        Task<List<JobItemModel>> GetBillingCodesAsync();

        /// <summary>
        /// Paged like the active-item read; GetItemCntSinceChangeDate gives the total for the same
        /// change date.
        /// </summary>
        Task<List<JobItemModel>> GetChangedItems(DateTime changedDate, int fromIndex, int count);

        Task<int> GetItemCntSinceChangeDate(DateTime changedDate);

        /// <summary>
        /// The price depends on the item plus site, job and district context, passed as nine
        /// separate arguments.
        /// </summary>
        Task<decimal> GetItemsPrice(string itemNo, string disposition, int siteBranchNo, string siteType, string jobType, string jobRequest, bool isNationalAccount, int jobNo, string district);

        Task<JobPartModel> GetJobPart(int jobNo, int jobPartNo);

        Task<List<JobPartModel>> GetJobParts(int jobNo);
        Task<List<JobPartModel>> GetJobPartsByJobNos(int[] jobNos);

        Task<List<ManufacturerIssueTypeModel>> GetManufacturerIssueTypes(DateTime date);

        Task<List<SystemConfigurationModel>> GetSystemConfiguration(int systemNo);
        Task<List<SystemConfigurationModel>> GetSystemConfigurations(int[] systemNos);

        Task<List<TruckItemModel>> GetTruckItems();

        /// <summary>
        /// Takes a last-update date, unlike GetTruckItems, which takes no arguments.
        /// </summary>
        Task<List<TruckItemModel>> SyncTruckItems(DateTime lastUpdate);
    }
}
