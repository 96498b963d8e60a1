using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    /// <summary>
    /// Totals of the day's productive and non-productive hours.
    /// </summary>
    public interface IDailyActivitiesManager
    {
        string GetNonPropTotalHours(List<TimeOffAppointmentUiModel> nonProdActivities);

        string GetProdTotalHours(List<TechJobUiModel> prodActivities, List<TimeOffAppointmentUiModel> nonProdActivities);
    }
}
