using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    /// <summary>
    /// Loads the day's activities from the server into the local database.
    /// </summary>
    public interface IDailyActivitiesStateManager
    {
        Task LoadRemoteDailyActivitiesAsync();
    }
}
