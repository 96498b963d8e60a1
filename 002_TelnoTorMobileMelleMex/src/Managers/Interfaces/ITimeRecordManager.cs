using System;
using System.Threading;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Managers.Interfaces
{
    /// <summary>
    /// Time-off appointments: the one started now, resending those that failed, and keeping the
    /// job list's appointments in step with the server.
    /// </summary>
    public interface ITimeRecordManager
    {
        Task<TimeOffAppointmentModel> GetStartedAppointmentAsync();

        Task<bool> ResendFailedAppointment(TimeOffAppointmentModel appointment);

        Task SyncAppointmentsInJobList(int empNo, DateTime fromDate, DateTime toDate, DateFilterType filter, bool isShowingAppointmentsInJobList, CancellationToken token);
    }
}
