/*
 * Refreshes vendor support links from the utilities service into SQLite and reads them back from
 * there. The fetched list goes straight to SaveAllAndRemoveInactiveAsync with no null or emptiness
 * check, unlike the offer refresh in Mdn3GManager. Local reads return every stored
 * VendorSupportLinkModel row and never contact the service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class VendorSupportLinksManager : IVendorSupportLinksManager
    {
        private readonly IUtilitiesServiceClient _utilitiesServiceClient;
        private readonly SQLiteClient _storageClient;

        public VendorSupportLinksManager(IUtilitiesServiceClient utilitiesServiceClient, SQLiteClient storageClient)
        {
            _utilitiesServiceClient = utilitiesServiceClient;
            _storageClient = storageClient;
        }

        public async Task GetAndSaveRemoteVendorSupportLinksAsync()
        {
            var vendorSupportLinksRemote = await _utilitiesServiceClient.GetVendorSupportLinksAsync().ConfigureAwait(false);

            await _storageClient.SaveAllAndRemoveInactiveAsync(vendorSupportLinksRemote).ConfigureAwait(false);
        }

        public Task<List<VendorSupportLinkModel>> GetLocalVendorSupportLinksAsync()
        {
            return _storageClient.Get<VendorSupportLinkModel>();
        }
    }
}
