/*
 * Wraps the inherited service helpers to fetch job parts, system configurations, item prices, item
 * catalogs, truck items, manufacturer issue types and billing codes, and to delete a job part.
 * Scalar arguments go into query string fragments starting with '&', while arrays go into a
 * JObject under one named key. Dates are formatted with TimeHelper.ToTransferDateTimeString before
 * sending. Item catalogs are fetched in pages by fromIndex and count, with matching count methods
 * giving the total to page over.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services.JobParts
{
    internal class JobPartsServiceClient : TechMobileClient, IJobPartsServiceClient
    {
        /// <summary>
        /// jobNo goes into the query string, so 42 gives "&amp;jobNo=42".
        /// </summary>
        public async Task<List<JobPartModel>> GetJobParts(int jobNo)
        {
            return await GetListFromService<JobPartModel>("GetJobParts", $"&jobNo={jobNo}");
        }

        public async Task<List<JobPartModel>> GetJobPartsByJobNos(int[] jobNos)
        {
            // Arrays are sent as a JSON object instead of the query string, so jobNos {3, 7}
            // becomes {"jobNos":[3,7]}.
            Newtonsoft.Json.Linq.JObject param = new Newtonsoft.Json.Linq.JObject
            {
                { "jobNos", Newtonsoft.Json.Linq.JToken.FromObject(jobNos) }
            };

            return await GetListFromService<JobPartModel>("GetJobPartsByJobNos", param);
        }

        /// <summary>
        /// The service name is GetSystemConfig, singular, while GetSystemConfigurations calls
        /// GetSystemConfigs with a JSON array.
        /// </summary>
        public async Task<List<SystemConfigurationModel>> GetSystemConfiguration(int systemNo)
        {
            return await GetListFromService<SystemConfigurationModel>("GetSystemConfig", $"&systemNo={systemNo}");
        }

        public async Task<List<SystemConfigurationModel>> GetSystemConfigurations(int[] systemNos)
        {
            Newtonsoft.Json.Linq.JObject param = new Newtonsoft.Json.Linq.JObject
            {
                { "systemNos", Newtonsoft.Json.Linq.JToken.FromObject(systemNos) }
            };

            return await GetListFromService<SystemConfigurationModel>("GetSystemConfigs", param);
        }

        public async Task<bool> DeleteJobPart(int jobNo, int jobPartNo)
        {
            // The service's jobLineNo parameter receives jobPartNo.
            bool result = await GetObjectFromService<bool>("DeleteJobPart", $"&jobNo={jobNo}&jobLineNo={jobPartNo}");
            return result;
        }

        public async Task<decimal> GetItemsPrice(string itemNo, string disposition, int siteBranchNo, string siteType, string jobType, string jobRequest, bool isNationalAccount, int jobNo, string district)
        {
            // isNationalAccount is written as True or False, the default bool text.
            decimal result = await GetObjectFromService<decimal>("GetItemPrice", $"&item_no={itemNo}&disposition={disposition}&siteBranchNo={siteBranchNo}&siteType={siteType}" +
                $"&jobType={jobType}&jobRequest={jobRequest}&isNationalAccount={isNationalAccount}" +
                $"&jobNo={jobNo}&district={district}");
            return result;
        }

        /// <summary>
        /// Paging arguments pass straight to the service: with a total of 250 from
        /// GetItemCntSinceChangeDate and count 100, calls would use fromIndex 0, 100 and 200.
        /// </summary>
        public async Task<List<JobItemModel>> GetChangedItems(DateTime changedDate, int fromIndex, int count)
        {
            string timeTransfer = TimeHelper.ToTransferDateTimeString(changedDate);
            List<JobItemModel> result = await GetListFromService<JobItemModel>("GetAllItemsIndexedSinceChangeDate", $"&changedDate={timeTransfer}&fromIndex={fromIndex}&count={count}");
            return result;
        }

        public async Task<int> GetItemCntSinceChangeDate(DateTime changedDate)
        {
            string timeTransfer = TimeHelper.ToTransferDateTimeString(changedDate);
            int result = await GetObjectFromService<int>("GetItemCntSinceChangeDate", $"&changedDate={timeTransfer}");
            return result;
        }

        /// <summary>
        /// Pages over active items, and GetActiveItemsCount supplies the total to page over.
        /// </summary>
        public async Task<List<JobItemModel>> GetActiveItemsIndexed(int fromIndex, int count)
        {
            List<JobItemModel> result = await GetListFromService<JobItemModel>("GetActiveItemsIndexed", $"&fromIndex={fromIndex}&count={count}");
            return result;
        }

        public async Task<int> GetActiveItemsCount()
        {
            int result = await GetObjectFromService<int>("GetActiveItemsCount");
            return result;
        }

        public async Task<List<TruckItemModel>> GetTruckItems()
        {
            // string.Empty adds no query parameters.
            List<TruckItemModel> result = await GetListFromService<TruckItemModel>("GetTruckItems", string.Empty);
            return result;
        }

        public async Task<List<TruckItemModel>> SyncTruckItems(DateTime lastUpdate)
        {
            // lastUpdate is formatted as given, with no time zone conversion.
            List<TruckItemModel> result = await GetListFromService<TruckItemModel>("SyncTruckItems", "&lastUpdate=" + TimeHelper.ToTransferDateTimeString(lastUpdate));
            return result;
        }

        /// <summary>
        /// Returns the service task directly instead of awaiting it.
        /// </summary>
        public Task<JobPartModel> GetJobPart(int jobNo, int jobPartNo)
        {
            return GetObjectFromService<JobPartModel>("GetJobPart", $"&jobNo={jobNo}&jobPartNo={jobPartNo}");
        }

        public async Task<List<ManufacturerIssueTypeModel>> GetManufacturerIssueTypes(DateTime date)
        {
            // Unlike the other date methods, this one converts the date to UTC before formatting
            // it.
            return await GetListFromService<ManufacturerIssueTypeModel>("GetManufacturerIssueTypes", "&changeDate=" + TimeHelper.ToTransferDateTimeString(date.ToUniversalTime()));
        }

        public async Task<List<JobItemModel>> GetBillingCodesAsync()
        {
            return await GetListFromService<JobItemModel>("GetBillingCodes", string.Empty);
        }
    }
}
