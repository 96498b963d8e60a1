/*
 * Declares two parameterless asynchronous operations that return no value.
 */
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Services.Base
{
    public interface IUpcomingAppointmentsService
    {
        Task CheckForUpcomingAppointmentAsync();

        Task RemindAboutUpcomingAppointmentsAsync();
    }
}
