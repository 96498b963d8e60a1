/*
 * Client for the Coc service endpoints: each method names a remote operation and hands query text
 * or a JSON payload to the shared helpers inherited from TechMobileClient, whose paths are
 * relative to ApiUrl.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services.Base;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class CocServiceClient : TechMobileClient, ICocServiceClient
    {
        protected override string ApiUrl => "api/Coc.svc/";

        public Task<bool> CheckForCocAsync(int jobNo)
        {
            return GetObjectFromServiceWithCatchExceptionAsync<bool>("HasCoc", $"&jobNo={jobNo}");
        }

        public Task<CocForm> GetCocFromServerAsync(int jobNo)
        {
            return GetObjectFromServiceWithCatchExceptionAsync<CocForm>("GetCoc", $"&jobNo={jobNo}");
        }

        /// <summary>
        /// Sends all job numbers as one JSON array under jobNos in a single request instead of one
        /// call per job.
        /// </summary>
        public Task<List<CocForm>> GetCocModelsFromServerAsync(List<int> techJobsIds)
        {
            var payload = new JObject
            {
                ["jobNos"] = JToken.FromObject(techJobsIds)
            };

            return GetResponseWithListFromServiceWithCatchExceptionAsync<CocForm>("GetCocs", payload);
        }

        public Task<bool> SendCocAsync(CocForm cocForm)
        {
            // The form is passed through AutoMapper into a fresh CocForm before serialization, and
            // the email list travels as a separate payload field.
            var payload = new JObject
            {
                ["cocForm"] = JObject.FromObject(Mapper.Map<CocForm>(cocForm)),
                ["emails"] = cocForm?.Emails
            };

            return GetResponseWithFromServiceWithCatchExceptionAsync<bool>("SubmitCoc", payload);
        }

        public async Task<List<CocFormListItemModel>> GetChangedCocFormItems(DateTime changedDate, int langId)
        {
            // The date goes in the app's transfer string format, and a null result becomes an
            // empty list so callers can iterate without checks.
            var cocForms = await GetObjectFromServiceWithCatchExceptionAsync<List<CocFormListItemModel>>("GetChangedCocFormItems"
                , $"&changedDate={TimeHelper.ToTransferDateTimeString(changedDate)}&langId={langId}");

            return cocForms ?? new List<CocFormListItemModel>();
        }

    }
}
