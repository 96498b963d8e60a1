namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using TechPortal.Common.Helpers;
    using TechPortal.Common.Models;

    /// <summary>
    /// A vendor support link row; Action is read from the JSON held in VendorAction.
    /// </summary>
    public class VendorSupportLinkUiModel : VendorSupportLink
    {
        private VendorAction _action;

        public VendorAction Action => _action ?? (_action = this.GetVendorAction());
    }
}
