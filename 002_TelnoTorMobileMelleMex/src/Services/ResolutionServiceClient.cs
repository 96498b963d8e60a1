/*
 * Reads MDN resolution offers changed since a date, or a single 3G offer for a job, from the
 * Resolution service.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class ResolutionServiceClient : TechMobileClient, IResolutionServiceClient
    {
        protected override string ApiUrl => @"api/Resolution.svc/";

        public Task<List<ResolutionModel>> GetMdnUpgradeOffersSinceFromDateAsync(DateTime changeDate)
        {
            // resType=mdn limits the query to MDN resolutions.
            return GetListFromServiceAsync<ResolutionModel>("GetChangedResolutions",
            "&resType=mdn&changedDate=" + TimeHelper.ToTransferDateTimeString(changeDate));
        }

        public Task<List<ResolutionModel>> GetMdnUpgradeOffersAsync()
        {
            // SqlDateTime.MinValue is the earliest value SQL Server's datetime accepts, so using
            // it as the change date asks for every offer.
            return GetMdnUpgradeOffersSinceFromDateAsync((DateTime)SqlDateTime.MinValue);
        }

        public Task<ResolutionModel> GetAnswer3GOfferAsync(int jobNo)
        {
            return GetObjectFromServiceWithCatchExceptionAsync<ResolutionModel>("GetAnswer3GOffer", $"&jobNo={jobNo}");
        }
    }
}
