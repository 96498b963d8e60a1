/*
 * Runs periodic data sync driven by the static TechPortalBackgroundJob.EventFired event, which the
 * constructor subscribes to and the finalizer unsubscribes from. Only every third event starts a
 * Sync pass. Each step runs through RunTrackedTask, which times it and reports its exceptions, so
 * one failing step doesn't stop the rest. Within a pass, intervalMinutes decides which heavier
 * syncs run, and it advances only after a connected pass.
 */
using System;
using System.Threading.Tasks;

using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public class BackgroundSyncService
    {
        /// <summary>
        /// Counts connected Sync passes, not clock minutes; it gates the every-10, every-40 and
        /// every-60 steps.
        /// </summary>
        private int intervalMinutes;
        /// <summary>
        /// Counts timer events; it is used modulo 3 to thin them out.
        /// </summary>
        private int minimalIntervalCounter;

        public BackgroundSyncService()
        {
            TechPortalBackgroundJob.EventFired += OnTechPortalBackgroundJobEventFired;
        }

        ~BackgroundSyncService()
        {
            TechPortalBackgroundJob.EventFired -= OnTechPortalBackgroundJobEventFired;
        }

        private async void OnTechPortalBackgroundJobEventFired(object sender, EventArgs e)
        {
            ReportService.Log($"sync counter: {minimalIntervalCounter}", "sync timer event");
            // The post-increment tests the old value, so events 1, 4 and 7 (counter 0, 3, 6) start
            // a sync, and the two events in between only log.
            if (minimalIntervalCounter++ % 3 == 0)
            {
                ReportService.Log("starting sync", "sync timer event");
                await RunTrackedTask(() => Sync()).ConfigureAwait(false);
                ReportService.Log("finish sync", "sync timer event");
            }
        }

        private async Task Sync()
        {
            // Nothing syncs until App.empNo is positive.
            if (App.empNo <= 0)
                return;

            // These two steps run on every pass, connected or not.
            await RunTrackedTask(AppointmentHelper.CheckForUpcomingAppointmentAsync).ConfigureAwait(false);
            await RunTrackedTask(PopupMessagesHelper.ShowMessagesIfNotShown).ConfigureAwait(false);

            // Because intervalMinutes advances only on connected passes, an offline device stuck
            // at, say, 20 runs CheckOnSiteExcess on every pass.
            if (intervalMinutes % 10 == 0)
            {
                await RunTrackedTask(OfflineSyncAccess.CheckOnSiteExcess).ConfigureAwait(false);
            }

            if (OfflineSyncAccess.IsConnected)
            {
                try
                {
                    await RunTrackedTask(OfflineSyncAccess.SendAllLocalChanges).ConfigureAwait(false);
                    await RunTrackedTask(OfflineSyncAccess.SyncSiteNotes).ConfigureAwait(false);
                    await RunTrackedTask(OfflineSyncAccess.SyncAppointments).ConfigureAwait(false);
                    await RunTrackedTask(OfflineSyncAccess.SyncCocForms).ConfigureAwait(false);
                    if (intervalMinutes % 10 == 0)
                    {
                        await RunTrackedTask(OfflineSyncAccess.CheckPastDueLunch).ConfigureAwait(false);
                        await RunTrackedTask(OfflineSyncAccess.SyncInventory).ConfigureAwait(false);
                    }

                    // At 0 both the 10-step and 40-step groups run, at 20 only the 10-step group
                    // runs, and at 40 both run again.
                    if (intervalMinutes % 40 == 0)
                    {
                        await RunTrackedTask(OfflineSyncAccess.SynchTechJobs).ConfigureAwait(false);
                        await RunTrackedTask(OfflineSyncAccess.SyncItems).ConfigureAwait(false);
                        await RunTrackedTask(OfflineSyncAccess.SyncJobParts).ConfigureAwait(false);
                        await RunTrackedTask(OfflineSyncAccess.SyncSystemConfigurations).ConfigureAwait(false);
                    }

                    // The zero check keeps GetMessages off the first pass; it first runs at 60,
                    // then at 120 and 180.
                    if (intervalMinutes != 0 && intervalMinutes % 60 == 0)
                    {
                        await RunTrackedTask(OfflineSyncAccess.GetMessages).ConfigureAwait(false);
                    }

                    // RunTrackedTask swallows step failures, so the counter advances even when
                    // steps fail.
                    intervalMinutes++;
                }
                catch (Exception ex)
                {
                    ReportService.Report(ex);
                }
            }
        }

        internal static async Task RunTrackedTask(Func<Task> task)
        {
            var trackWatch = new EventTrackWatch();

            try
            {
                await task.Invoke().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                // Timing is tagged with the delegate's method name, for example SyncAppointments,
                // with Sync as the fallback.
                trackWatch.StopAndTrack(task?.Method?.Name ?? "Sync", nameof(OnTechPortalBackgroundJobEventFired));
            }
        }
    }
}
