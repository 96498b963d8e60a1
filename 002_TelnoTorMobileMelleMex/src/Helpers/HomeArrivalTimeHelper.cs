/*
 * Turns a home-arrival time into a UI time record. The arrival moment is used as both the punch-in
 * and the punch-out date and time, and the arrive-at-home title is the reason.
 */
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class HomeArrivalTimeHelper
    {
        public static TimeRecordUiModel ToTimeRecordUiModel(this HomeArrivalTime item)
        {
            return new TimeRecordUiModel
            {
                PunchInDate = item.ArrivalTime.Date,
                PunchInTime = item.ArrivalTime.TimeOfDay,
                PunchOutDate = item.ArrivalTime.Date,
                PunchOutTime = item.ArrivalTime.TimeOfDay,
                Reason = Texts.ArriveAtHomeTitle
            };
        }
    }
}
