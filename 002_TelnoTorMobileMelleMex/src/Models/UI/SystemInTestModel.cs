/*
 * Formats a system-in-test item for display: sequence and CS numbers joined by a space, system
 * number and type in parentheses, and test start and end dates.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using BusinessObjects;
    using Helper;

    public class SystemInTestModel : CurrentTestItem
    {
        public string CsNoAndSeqNo => PropertyHelper.AggregateStrings($"#{this.seqno}", this.CSNO, " ");

        public string SystemNoAndSystemTypeId => $"({PropertyHelper.AggregateStrings(this.system_no.ToString(), this.Systype_ID, ", ")})";

        public string TestStart => FormatDate(this.effective_date);

        public string TestEnd => FormatDate(this.expire_date);

        /// <summary>
        /// Text that doesn't parse under the current culture is shown as given. Parsed values
        /// become the time, a comma, then the date.
        /// </summary>
        private string FormatDate(string date)
        {
            if (!System.DateTime.TryParse(date, out var dateTime))
            {
                return date;
            }

            return TimeHelper.FormatTodaysTime(dateTime) + ", " + TimeHelper.FormatDateValue(dateTime);
        }
    }
}
