/*
 * Holds the active environment settings (URL, Guid and name) in a static field guarded by a lock,
 * so reads and SetEnvironment calls from different threads always see a whole reference.
 * LoadEnvironments first looks for an active entry already saved in the local SQLite store.
 * Otherwise it fetches the list from the misc service, saves every entry locally and activates the
 * one marked active, using a built-in default when none is.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Data;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public static class EnvironmentService
    {
        private static EnvironmentSettingsModel environmentSettings;
        private static object _lockObj = new object();

        public static EnvironmentSettingsModel EnvironmentSettings
        {
            get
            {
                lock (_lockObj)
                {
                    return environmentSettings;
                }
            }
        }

        private static SQLiteClient DataClient => App.DataClient;

        public static void SetEnvironment(EnvironmentSettingsModel environment)
        {
            lock (_lockObj)
            {
                environmentSettings = environment;
            }
        }

        private static async Task LoadEnvironments()
        {
            try
            {
                // This blocks on the local query through Result instead of awaiting it.
                var active = DataClient.Get<EnvironmentSettingsModel>().Result.FirstOrDefault(el => el.IsActive);

                if (active != null)
                {
                    SetEnvironment(active);
                }
                else
                {
                    var environments = await DependencyResolutionManager.Resolve<IMiscServiceClient>().GetEnvironments();

                    if (environments.Count > 0)
                    {
                        // If the server marks several entries active, the last one saved wins.
                        foreach (var env in environments)
                        {
                            await DataClient.Save(env);

                            if (env.IsActive)
                            {
                                SetEnvironment(env);
                            }
                        }
                    }
                    if (!environments.Any(el => el.IsActive))
                    {
                        // Used only when there is no active local environment and the server
                        // returns no active one.
                        SetEnvironment(new EnvironmentSettingsModel()
                        {
                            Url = "https://portal.example/TechPortalGEN2/",
                            Guid = "00000000-0000-0000-0000-000000000000",
                            Name = "GPLAYPROD",
                            IsActive = true,
                        });
                    }


                }
            }
            catch (Exception ex)
            {
                // A failure, such as a null list from the service, is reported and not rethrown;
                // any environment set before the failure stays in place.
                ReportService.Report(ex);
            }
        }
    }
}
