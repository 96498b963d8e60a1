/*
 * Holds a settable flag for showing upcoming appointment notifications, plus an asynchronous
 * method that changes that permission.
 */
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Repositories.Base
{
    public interface IUpcomingAppointmentsNotificationsEnablingRepository
    {
        bool AreUpcomingNotificationsAllowedToShow { get; set; }

        Task ChangeShowPermissionAsync(bool value);
    }
}
