namespace TelnoTor.Mobile.MelleMex.Models
{
    using TechPortal.Common.Models;

    /// <summary>
    /// Zone row of the AP number test; Color 1 marks a zone waiting for its signal and 2 a zone
    /// whose signal was received.
    /// </summary>
    public class ZoneTemplateItemColored : ZoneTemplateItem
    {
        public int Color { get; set; }
    }
}
