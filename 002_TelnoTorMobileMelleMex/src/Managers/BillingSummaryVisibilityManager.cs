/*
 * Holds one billing summary visibility model for the manager's lifetime and lets callers reset it.
 */
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class BillingSummaryVisibilityManager : IBillingSummaryVisibilityManager
    {
        public BillingSummaryVisibilityModel Model { get; } = new BillingSummaryVisibilityModel();

        /// <summary>
        /// Sets the mode to an empty string and marks the PIN as not entered, keeping the same
        /// Model instance.
        /// </summary>
        public void ClearValues()
        {
            Model.BillingSummaryMode = string.Empty;
            Model.BillingSummaryPinEntered = false;
        }
    }
}
