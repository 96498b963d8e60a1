namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    /// <summary>
    /// What the billing summary shows for the session: the chosen detail mode (its display text)
    /// and whether the PIN that unlocks the details was entered.
    /// </summary>
    public class BillingSummaryVisibilityModel
    {
        public string BillingSummaryMode { get; set; }

        public bool BillingSummaryPinEntered { get; set; }
    }
}
