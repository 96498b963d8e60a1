namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using System;
    using TelnoTor.Mobile.MelleMex.Helper;
    using TechPortal.Common.Models;

    /// <summary>
    /// A message sent to the technician, listed by the date it was received and opened in a
    /// popup of PopupHeightPercent of the screen.
    /// </summary>
    public class TechMessageUiModel : TechMessage
    {
        public DateTime DateReceived { get; set; }

        public string FormattedDateReceived => TimeHelper.ConvertDate(DateReceived);
    }
}
