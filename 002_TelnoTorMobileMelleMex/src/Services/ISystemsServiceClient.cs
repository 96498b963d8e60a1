/*
 * Declares asynchronous system reads keyed by site, system or job number. Zone templates and
 * system details come back as UI models, while system types and system info come back as SQL
 * models. Only GetSystemTypes takes a change date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface ISystemsServiceClient
    {
        Task<List<ZoneTemplateUiModel>> GetZoneTemplateForSystemAsync(int systemNo);

        Task<List<SystemDetailUiModel>> GetSystemsForSiteAsync(int siteNo);

        Task<List<SystemDetailUiModel>> GetFilteredSystemsForSiteAsync(int siteNo);

        Task<List<SystemTypeModel>> GetSystemTypes(DateTime changeDate);

        Task<List<SystemInfoModel>> GetSystemsInfoForSiteAsync(int jobNo, int siteNo);
    }
}
