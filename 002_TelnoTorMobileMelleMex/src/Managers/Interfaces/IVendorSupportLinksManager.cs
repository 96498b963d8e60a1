/*
 * Fetches vendor support links remotely and saves them, with no parameters, and reads the stored
 * links back as a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Managers.Interfaces
{
    public interface IVendorSupportLinksManager
    {
        Task GetAndSaveRemoteVendorSupportLinksAsync();
        Task<List<VendorSupportLinkModel>> GetLocalVendorSupportLinksAsync();
    }
}
