using System.Collections.Generic;

namespace TelnoTor.Mobile.MelleMex.Models.ClientOptions
{
    /// <summary>
    /// Minutes before an appointment's start at which the technician is reminded of it.
    /// </summary>
    public class UpcomingAppointmentModel
    {
        public List<int> NotificationShowTime { get; set; } = new List<int>();
    }
}
