/*
 * Typed vendor action: its kind and value, as read from VendorSupportLink.VendorAction.
 */
using TechPortal.Common.Enums;

namespace TechPortal.Common.Models
{
    public class VendorAction
    {
        public VendorActionType ActionType { get; set; }
        public string ActionValue { get; set; }
    }
}
