using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Managers.Interfaces
{
    /// <summary>
    /// Turns the errors of a failed time-off sync into status changes of the local appointment.
    /// </summary>
    public interface IAppointmentErrorHandler : IErrorHandler<TimeOffAppointmentModel, TpApiResponse<TimeOffAppointment>>
    {
    }
}
