/*
 * Adds up daily hours for two kinds of activity and returns each total as text through FormatTime.
 * Non-productive totals sum the start-to-end span of each time-off entry. Productive totals
 * compute each job's span from en-route to its latest stamped milestone, store it on the job's
 * TotalJobHours, and take out one overlapping time-off entry before summing. Callers see the
 * per-job TotalJobHours values change after the productive total is computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class DailyActivitiesManager : IDailyActivitiesManager
    {
        public string GetNonPropTotalHours(List<TimeOffAppointmentUiModel> nonProdActivities)
        {
            long totalTicks = 0;
            // Only the time of day of start and end is compared, so the dates are ignored. A null
            // list leaves the total at zero.
            nonProdActivities?.ForEach(x => totalTicks += (x.TimeOffEnd.TimeOfDay - x.TimeOffStart.TimeOfDay).Ticks);

            return new TimeSpan(totalTicks).FormatTime();
        }

        public string GetProdTotalHours(List<TechJobUiModel> prodActivities, List<TimeOffAppointmentUiModel> nonProdActivities)
        {
            long totalTicks = 0;

            foreach (var item in prodActivities)
            {
                // Clear time is preferred, then on-site, then en-route. A job with only en-route
                // set gets zero, for example 08:00 en-route and 10:30 clear gives 2:30. A missing
                // en-route time gives null.
                item.TotalJobHours = (item.ClearDateSiteTime ?? item.OnSiteDateSiteTime ?? item.EnRouteDateSiteTime) -
                                     item.EnRouteDateSiteTime;

                // This has to run after TotalJobHours is assigned, because it subtracts from that
                // value.
                SubtractOverlaps(item, nonProdActivities);

                // A null span adds nothing to the total.
                totalTicks += item.TotalJobHours?.Ticks ?? default;
            }

            return new TimeSpan(totalTicks).FormatTime();
        }

        private void SubtractOverlaps(TechJobUiModel item, List<TimeOffAppointmentUiModel> nonProdActivities)
        {
            // Only the first match is subtracted. It must have a configured reason id, start at or
            // after en-route, and end by the clear or on-site date.
            var activityToSubstract = 
                nonProdActivities.FirstOrDefault(x =>
                    (Configuration.ClientOptions.OverlapNonProdActivitiesReasonId.Contains(x.TimeOffTypeId))
                    && x.TimeOffStart >= item.enroute_date
                    && (x.TimeOffEnd <= item.clear_date
                        || x.TimeOffEnd <= item.onsite_date));

            if (activityToSubstract != null)
            {
                item.TotalJobHours = item.TotalJobHours.Value - (activityToSubstract.TimeOffEnd - activityToSubstract.TimeOffStart);
            }
        }
    }
}
