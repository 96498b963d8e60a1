using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Managers.Base
{
    /// <summary>
    /// Holds the billing summary's shown mode and PIN state for the screens that share it.
    /// </summary>
    public interface IBillingSummaryVisibilityManager
    {
        BillingSummaryVisibilityModel Model { get; }
    }
}
