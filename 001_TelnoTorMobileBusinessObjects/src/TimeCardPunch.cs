/*
 * Holds one punch row as text: job number, punch-in and punch-out times, total hours and comment.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    public class TimeCardPunch
    {
        public string JobNumber { get; set; }
        public string TimePunchIn { get; set; }
        public string TimePunchOut { get; set; }
        public string TotalHours { get; set; }
        public string Comment { get; set; }
    }
}
