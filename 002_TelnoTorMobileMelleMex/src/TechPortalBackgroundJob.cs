/*
 * Acts as a Shiny job that raises the static EventFired event every
 * BackgroundTimerIntervalMilliSeconds until its cancellation token is cancelled. Run starts the
 * loop without awaiting it and reports success at once. The static _isRunning flag, checked both
 * before and after taking the semaphore, keeps at most one loop alive across all job instances;
 * later Run calls return while it runs.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using Shiny.Jobs;
using Xamarin.Forms.Internals;

namespace TelnoTor.Mobile.MelleMex
{
    [Preserve(AllMembers = true)]
    public class TechPortalBackgroundJob : IJob
    {
        public static event EventHandler EventFired;

        private static bool _isRunning;
        private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        private async Task RunJobAsync(CancellationToken cancellationToken)
        {
            if (_isRunning) return;

            await _semaphore.WaitAsync().ConfigureAwait(false);
            if (_isRunning)
            {
                _semaphore.Release();
                return;
            }

            _isRunning = true;
            _semaphore.Release();

            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        // A handler's exception is reported and the loop carries on, so one
                        // failing subscriber does not stop later ticks.
                        EventFired?.Invoke(this, new EventArgs());
                    }
                    catch (Exception ex)
                    {
                        ReportService.Report(ex);
                    }

                    // The token is not passed to Task.Delay, so a cancellation is noticed only
                    // after the current 20-second wait ends.
                    await Task.Delay(Configuration.BackgroundTimerIntervalMilliSeconds).ConfigureAwait(false);
                }
            }
            finally
            {
                // Cleared however the loop ends, so a later Run can start a new loop.
                _isRunning = false;
            }
        }

        public Task<bool> Run(JobInfo jobInfo, CancellationToken cancellationToken)
        {
            // For not blocking the background service thread
            #pragma warning disable 4014
            RunJobAsync(cancellationToken);
            #pragma warning restore 4014
            return Task.FromResult(true);
        }
    }
}
