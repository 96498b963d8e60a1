/*
 * Reads the JSON text stored in a VendorSupportLink's VendorAction property into a typed
 * VendorAction.
 */
using Newtonsoft.Json;
using TechPortal.Common.Models;

namespace TechPortal.Common.Helpers
{
    public static class VendorSupportLinkHelper
    {
        public static VendorAction GetVendorAction(this VendorSupportLink vendorSupportLink)
        {
            // A null link or null text is swapped for an empty string before the call.
            return JsonConvert.DeserializeObject<VendorAction>(vendorSupportLink?.VendorAction ?? string.Empty);
        }
    }
}
