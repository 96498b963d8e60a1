namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using System;
    using TelnoTor.Mobile.MelleMex.Helper;
    using TelnoTor.Mobile.BusinessObjects;

    /// <summary>
    /// One row of a system's event history as the list shows it; EventDateTime is parsed from the
    /// EventDate text after the row is received.
    /// </summary>
    public class EventHistoryItemUiModel : EventHistoryItem
    {
        public DateTime EventDateTime { get; set; }

        public string EventDateTimeString => TimeHelper.ConvertDate(EventDateTime);

        public string EventIdAndDescription => $"{EventID} - {EventDesc}";

        public string EmpNoAndName => string.IsNullOrWhiteSpace(EmpNo) ? EmpName : $"{EmpNo} - {EmpName}";
    }
}
