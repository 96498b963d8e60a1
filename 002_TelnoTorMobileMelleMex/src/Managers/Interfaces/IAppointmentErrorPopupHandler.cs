using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Managers.Interfaces
{
    /// <summary>
    /// Shows the user an alert for the errors of a failed time-off sync.
    /// </summary>
    public interface IAppointmentErrorPopupHandler : IErrorHandler<TimeOffAppointmentModel, TpApiResponse<TimeOffAppointment>>
    {
    }
}
