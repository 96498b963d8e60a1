namespace TelnoTor.Mobile.MelleMex.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// When to remind of an upcoming appointment: each value is a number of minutes before its
    /// start.
    /// </summary>
    public class UpcomingAppointmentModel
    {
        public List<int> NotificationShowTime { get; set; } = new List<int>();
    }
}
