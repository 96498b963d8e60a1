/*
 * Declares asynchronous offline-mode logging from an OfflineModeLocal record, plus reads of a help
 * guide URL string and of vendor support links.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface IUtilitiesServiceClient
    {
        Task LogOfflineAsync(OfflineModeLocal offlineModeLocal);

        Task<string> GetTechHelpGuideUrlAsync();

        Task<List<VendorSupportLinkModel>> GetVendorSupportLinksAsync();
    }
}
