/*
 * One history entry for a system, picked out by SystemNo and a decimal SeqNo, with event,
 * employee, zone and contact details all held as strings.
 */
namespace TechPortal.Common.Models
{
    public class EventHistoryItem
    {
        public int SystemNo { get; set; }

        public decimal SeqNo { get; set; }

        /// <summary>
        /// Date is kept as a string, so no date parsing happens when it is read.
        /// </summary>
        public string EventDate { get; set; }

        /// <summary>
        /// EmpNo is a string here, unlike the int EmpNo on the request models.
        /// </summary>
        public string EmpNo { get; set; }

        public string EmpName { get; set; }

        public string EventId { get; set; }

        public string EventDesc { get; set; }

        public string Comments { get; set; }

        public string Match { get; set; }

        public string CsNo { get; set; }

        public string Area { get; set; }

        public string UserId { get; set; }

        public string ZoneId { get; set; }

        public string PhoneNo { get; set; }

        public string AdditionalInfo { get; set; }
    }
}
