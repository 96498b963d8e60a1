/*
 * Removes from a job list, in place, jobs whose status is Completed or Cancelled, or whose
 * employee status is Recalled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class JobListHelper
    {
        public static readonly string[] HiddenJobsStatus = { "Completed", "Cancelled" };
        public static readonly string[] HiddenEmployeeStatus = { "Recalled" };

        public static void RemoveHiddenJobs(this List<ITechJob> jobList)
        {
           // Entries that are not TechJobUiModel yield null, which neither array contains, so they
           // stay; a null list is ignored.
           jobList?.RemoveAll(x => HiddenJobsStatus.Contains((x as TechJobUiModel)?.JobStatus));

           jobList?.RemoveAll(x => HiddenEmployeeStatus.Contains((x as TechJobUiModel)?.EmployeeStatus));
        }
    }
}
