/*
 * Implements IAppService by forwarding each member to static state and methods on App, so callers
 * reach the signed-in technician and the online flag through an interface rather than through App
 * directly.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex
{
    public class AppService : IAppService
    {
        public async Task RestoreTech(int employeeNo)
        {
            await App.RestoreTech(employeeNo);
        }

        public void ResetTech()
        {
            App.ResetTech();
        }

        public async Task SetTech(TechnicianModel technicianModel, SQLiteClient dataClient)
        {
            // ConfigureAwait(false) lets the assignment to App.Tech run on a thread-pool thread
            // instead of the caller's context; App.Tech receives whatever the SQLite client's
            // SetTech returns.
            App.Tech = await dataClient.SetTech(technicianModel).ConfigureAwait(false);
        }

        public void RegisterPunchOutPage()
        {
            App.RegisterPunchOutPage();
        }

        public bool IsOnline
        {
            get { return App.isOnline; }
        }
    }
}
