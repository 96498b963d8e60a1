/*
 * Queries the SystemDetail.svc endpoints for a site's systems, zone templates, system info and
 * system types. Each method builds an ampersand-prefixed query fragment from its arguments. Only
 * the zone templates are reordered after they arrive; every other list is returned in the order
 * the service gives it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TechPortal.Common.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
	public class SystemsServiceClient : TechMobileClient, ISystemsServiceClient
	{
		protected override string ApiUrl => "api/SystemDetail.svc/";

		public async Task<List<ZoneTemplateUiModel>> GetZoneTemplateForSystemAsync(int systemNo)
		{
			var zoneTemplates = await GetListFromServiceAsync<ZoneTemplateUiModel>("GetZoneTemplatesForSystem", $"&systemNo={systemNo}");
			// Sorting uses SemiNumericComparer on ZoneId instead of the default string order.
			// OrderBy is stable, so templates with equal ZoneId keep the service's order.
			var sortedZoneTemplates = zoneTemplates.OrderBy(z => z.ZoneId, new SemiNumericComparer()).ToList();

			return sortedZoneTemplates;
		}

		public Task<List<SystemDetailUiModel>> GetSystemsForSiteAsync(int siteNo)
		{
			return GetListFromServiceAsync<SystemDetailUiModel>("GetSystemsForSite", $"&siteNo={siteNo}");
		}

    public Task<List<SystemDetailUiModel>> GetFilteredSystemsForSiteAsync(int siteNo)
    {
      // Same arguments as GetSystemsForSiteAsync, but a separate endpoint, so any filtering
      // happens on the server.
      return GetListFromServiceAsync<SystemDetailUiModel>("GetFilteredSystemsForSite", $"&siteNo={siteNo}");
    }

    public Task<List<SystemTypeModel>> GetSystemTypes(DateTime changeDate)
		{
			// The date goes in the app's transfer format, so the query text does not vary by device locale.
			return GetListFromServiceAsync<SystemTypeModel>("GetSystemTypes", $"&changeDate={TimeHelper.ToTransferDateTimeString(changeDate)}");
		}

		public Task<List<SystemInfoModel>> GetSystemsInfoForSiteAsync(int jobNo, int siteNo)
		{
			// Unlike the other site queries, this sends the job number together with the site
			// number.
			return GetListFromServiceAsync<SystemInfoModel>("GetSystemsInfoForSite", $"&jobNo={jobNo}&siteNo={siteNo}");
		}

		
  }
}
