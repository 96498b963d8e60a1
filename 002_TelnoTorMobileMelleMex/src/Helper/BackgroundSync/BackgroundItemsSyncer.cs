using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers.BackgroundSync;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Helper.BackgroundSync
{
    /// <summary>
    /// Brings the reference items up to date, one synchronizer at a time. Each kind asks only for
    /// what changed since its own last sync, kept under its Code in TechPortalConfigModel; a kind
    /// never synced asks from SqlDateTime.MinValue, i.e. for everything. After a full pass the
    /// "all" entry records the time too.
    /// </summary>
    internal static class BackgroundItemsSyncer
    {
        private const string AllItemsCode = "all";

        public static bool IsSyncingJobItems { get; private set; }

        public static async Task SyncItems()
        {
            var started = DateTime.Now;

            await SyncJobItems<JobItemsSynchronizer>().ConfigureAwait(false);
            await Sync(new AuthorityLevelsSynchronizer()).ConfigureAwait(false);
            await Sync(new ContactTypesSynchronizer()).ConfigureAwait(false);
            await Sync(new EquipmentLocationsSynchronizer()).ConfigureAwait(false);
            await Sync(new JhaFormEquipmentItemsSynchronizer()).ConfigureAwait(false);
            await Sync(new JhaFormEquipmentItemsGroupsSynchronizer()).ConfigureAwait(false);
            await Sync(new JhaTaskHazardItemsSynchronizer()).ConfigureAwait(false);
            await Sync(new PhoneTypesSynchronizer()).ConfigureAwait(false);
            await Sync(new RelationsSynchronizer()).ConfigureAwait(false);
            await Sync(new ResolutionsSynchronizer()).ConfigureAwait(false);
            await Sync(new MdnResolutionsSynchronizer()).ConfigureAwait(false);
            await Sync(new JobRequestSynchronizer()).ConfigureAwait(false);
            await Sync(new TimeOffTypesSynchronizer()).ConfigureAwait(false);

            await SaveLastUpdate(AllItemsCode, started).ConfigureAwait(false);
        }

        /// <summary>
        /// Syncs the job items with a new T and returns it, so a caller can read what it counted.
        /// Returns null when a job items sync is already running.
        /// </summary>
        public static async Task<T> SyncJobItems<T>() where T : JobItemsSynchronizer, new()
        {
            if (IsSyncingJobItems)
                return null;

            IsSyncingJobItems = true;
            try
            {
                var synchronizer = new T();
                if (await Sync(synchronizer).ConfigureAwait(false))
                    await synchronizer.RemoveInactiveItems().ConfigureAwait(false);

                return synchronizer;
            }
            finally
            {
                IsSyncingJobItems = false;
            }
        }

        private static async Task<bool> Sync<T>(IItemsSynchronizer<T> synchronizer)
        {
            try
            {
                var config = await App.DataClient.GetTechPortalConfigAsync(synchronizer.Code).ConfigureAwait(false);
                var started = DateTime.Now;

                var items = await synchronizer.GetItems(config?.LastUpdate ?? SqlDateTime.MinValue).ConfigureAwait(false);
                if (items?.Count > 0)
                    await synchronizer.SaveItems(items).ConfigureAwait(false);

                await SaveLastUpdate(synchronizer.Code, started).ConfigureAwait(false);
                return true;
            }
            catch (Exception e)
            {
                ReportService.Report(e);
                return false;
            }
        }

        private static Task<int> SaveLastUpdate(string code, DateTime lastUpdate)
        {
            return App.DataClient.Save(new TechPortalConfigModel { Name = code, LastUpdate = lastUpdate }, x => x.Name == code);
        }
    }
}
