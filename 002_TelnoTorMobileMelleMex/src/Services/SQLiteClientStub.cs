/*
 * In-memory SQLite client used in place of the file database: it opens a :memory: connection,
 * waits for the base to report readiness, then creates the app's tables.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using SQLite;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class SQLiteClientStub : SQLiteClient
    {
        public SQLiteClientStub():base(":memory:")
        {
            // Spins until the base class sets IsDataBaseReady, because table creation needs the
            // connection open.
            while (!IsDataBaseReady)
            {

            }

            // The tables are created in order, and Wait blocks the constructor so they exist
            // before the object is returned.
            Task.Run(async () =>
            {
                await Connection.CreateTableAsync<JobItemModel>().ConfigureAwait(false);
                await Connection.CreateTableAsync<LastLoginModel>().ConfigureAwait(false);
                await Connection.CreateTableAsync<OfflineModeLocal>().ConfigureAwait(false);
                await Connection.CreateTableAsync<TechJobModel>().ConfigureAwait(false);
                await Connection.CreateTableAsync<CocFormSqlModel>().ConfigureAwait(false);
            }).Wait();
        }

        protected override Task<string> GetDbKey()
        {
            return Task.FromResult("");
        }

        protected override int DatabaseVersion { get; } = 1;

        protected override Task RestoreDatabaseWithAssetsAsync()
        {
            return Task.CompletedTask;
        }
    }
}
