/*
 * Builds display strings for one time-card day: the formatted date, the formatted hours, a
 * description and a total line. The description lists the job count first, then each activity's
 * count and name. If nothing is listed but minutes were logged, it falls back to an other-hours
 * title.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    using System.Linq;
    using Helper;
    using PortableMobileBusinessObjects;
    using Resources;

    internal class TimeCardDayModel : TimeCardDay
    {
        public string PeriodDayDate => TimeHelper.FormatDateValue(this.TimeCardDate);

        public string TotalHoursFormatted => TimeHelper.FormatTime(this.TotalHours);

        public string DayDescription
        {
            get
            {
                string result;

                // With no activities the description is just the job label, which is null for zero
                // or unparseable counts.
                if (this.ActivityInfo == null || !this.ActivityInfo.Any())
                {
                    result = this.GetJobsLabel(this.TotalJobs);
                }
                else
                {
                    // For example, TotalJobs "2" and one activity {Count 3, Name X} give the
                    // plural jobs text for 2, then "3 X", joined by ", ".
                    var list = this.ActivityInfo.Select(x => $"{x.Count} {x.Name}").ToList();

                    var assignedTotalJobs = this.GetJobsLabel(this.TotalJobs);
                    if (assignedTotalJobs != null)
                    {
                        list.Insert(0, assignedTotalJobs);
                    }

                    result = PropertyHelper.AggregateStrings(list, ", ");
                }
            
                // Zero logged minutes with nothing to describe leaves the result null.
                if (result == null && TimeHelper.GetTotalMinutesFromTimeString(this.TotalHours) > 0)
                {
                    result = Texts.OtherHoursTitle;
                }

                return result;
            }
        }

        public string DayTotalDescription
        {
            get
            {
                // ": " and the description are appended only when the description isn't null.
                var result = string.Format(Texts.TotalCount, this.TotalHoursFormatted);

                if (this.DayDescription != null)
                {
                    result += ": " + this.DayDescription;
                }

                return result;
            }
        }
    
        /// <summary>
        /// Returns the singular text for exactly 1 and the plural text for more. Zero, negative or
        /// non-numeric input gives null.
        /// </summary>
        private string GetJobsLabel(string totalJobs)
        {
            if (int.TryParse(totalJobs, out var j) && j > 0)
            {
                return j == 1 ? string.Format(Texts.JobCount, j) : string.Format(Texts.JobsCount, j);
            }

            return null;
        }
    }
}
