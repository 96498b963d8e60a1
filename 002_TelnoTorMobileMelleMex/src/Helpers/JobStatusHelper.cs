using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class JobStatusHelper
    {
        private static List<string> _allowedTimeOffsToOnSiteJobs;

        /// <summary>
        /// Time-off reasons that may be taken while a job is on site.
        /// </summary>
        private static List<string> AllowedTimeOffsToOnSiteJobs =>
            _allowedTimeOffsToOnSiteJobs ?? (_allowedTimeOffsToOnSiteJobs = new List<string>(new[] { "Lunch", "Business Call" }));


        /// <summary>
        /// Parts pending takes priority; otherwise only a "Cleared" status changes the name, to
        /// "Cleared" or "Incomplete" depending on clearJob.
        /// </summary>
        public static void CorrectJobStatusName(this TechJobModel techJob, EmployeeStatusLocal status)
        {
            string SetOtherJobStatusName(BusinessObjects.TechJob a, EmployeeStatusLocal employeeStatusLocal)
            {
                if (!employeeStatusLocal.newStatus.Equals("Cleared", StringComparison.InvariantCultureIgnoreCase))
                    return a.JobStatus;

                return SetClearOrIncomplete(employeeStatusLocal);
            }

            string SetClearOrIncomplete(EmployeeStatusLocal employeeStatusLocal)
            {
                return employeeStatusLocal.clearJob ? "Cleared" : "Incomplete";
            }

            techJob.JobStatus = status.partsPending ? "Parts Pending" : SetOtherJobStatusName(techJob, status);
        }

        /// <summary>
        /// Check if in offline mode, that the new time is not already in use by another job or time off record
        /// </summary>
        /// <param name="time"></param>
        /// <param name="empNo"></param>
        /// <param name="db"></param>
        /// <returns>false - if time is already
        /// used, true - otherwise</returns>
        public static async Task<bool> SubmitActivityAllowedForTimeAsync(DateTime time, int empNo, SQLiteClient db)
        {
            // Job times are checked first, and appointments are checked only when no job matches.
            var isTimeInUse = await TimeOverlapOneMinuteWithJobAsync(time, empNo, db).ConfigureAwait(false);
            if (!isTimeInUse)
                isTimeInUse = await TimeOverlapOneMinuteWithNonProdAsync(time, empNo, db).ConfigureAwait(false);

            return !isTimeInUse;
        }

        /// <summary>
        /// Checks should applies which is applied while time off action to continue or not
        /// </summary>
        /// <param name="dbClient">Local database client</param>
        /// <param name="punchOutReason">TimeOff reason</param>
        /// <param name="empNo">Technician's employee number</param>
        /// <returns>Job No is returned if should be stopped, otherwise returns 0</returns>
        public static async Task<int> TimeOffValidationToOnSiteJobsAsync(SQLiteClient dbClient, string punchOutReason, int empNo)
        {
            var jobNo = 0;

            var activeJob = await dbClient.GetActiveJobAsync(empNo).ConfigureAwait(false);
            // A reason outside the allowed list blocks time off while a job is active, and that
            // job number is returned.
            if (activeJob?.JobNo > 0 && !AllowedTimeOffsToOnSiteJobs.Contains(punchOutReason))
                jobNo = activeJob.JobNo;

            return jobNo;
        }

        /// <summary>
        /// True when any enroute, onsite or clear time of today's jobs falls in the same minute as
        /// startTime.
        /// </summary>
        private static async Task<bool> TimeOverlapOneMinuteWithJobAsync(DateTime startTime, int empNo, SQLiteClient db)
        {
            var todayJobs = await db.GetTodayCompletedOrStartedJobsAsync(empNo).ConfigureAwait(false);

            return todayJobs.Any(j =>
            {
                if (j.enroute_date.HasValue && j.enroute_date.Value.EqualsUpToMinutes(startTime) ||
                     j.onsite_date.HasValue && j.onsite_date.Value.EqualsUpToMinutes(startTime) ||
                     j.clear_date.HasValue && j.clear_date.Value.EqualsUpToMinutes(startTime))
                    return true;

                return false;
            });
        }

        private static async Task<bool> TimeOverlapOneMinuteWithNonProdAsync(DateTime time, int empNo, SQLiteClient db)
        {
            var intersections = await db.GetTodayCompletedAppointmentsAsync(empNo).ConfigureAwait(false);
            
            // Matches either the start or the end of today's completed appointments to the minute.
            return intersections.Any(a => a.TimeOffStart.EqualsUpToMinutes(time) || a.TimeOffEnd.EqualsUpToMinutes(time));
        }
    }
}
