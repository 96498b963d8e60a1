/*
 * Installs the custom SQLite3 provider for SQLitePCL and freezes it so later provider changes are
 * ignored.
 */
using TelnoTor.Mobile.MelleMex.Services.Base;
using SQLitePCL;

namespace TechPortal.Droid.Services
{
    class LocalDatabaseService : IDatabaseProviderService
    {
        public void SetupProvider()
        {
            raw.SetProvider(new SQLite3Provider_custom_sqlite3());
            raw.FreezeProvider(true);
        }
    }
}
