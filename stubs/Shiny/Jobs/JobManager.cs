// Stand-in for Shiny (package Shiny.Core): keeps the scheduled jobs by identifier and runs each one
// periodically until it is cancelled.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Shiny.Jobs
{
    class JobManager : IJobManager
    {
        static readonly TimeSpan DefaultPeriod = TimeSpan.FromMinutes(15);

        readonly TimeSpan? interval;
        readonly Dictionary<string, CancellationTokenSource> scheduled = new Dictionary<string, CancellationTokenSource>();

        public JobManager() { }

        public JobManager(TimeSpan interval)
        {
            this.interval = interval;
        }

        /// <summary>
        /// Scheduling under an identifier already in use replaces that job.
        /// </summary>
        public Task Schedule(JobInfo jobInfo)
        {
            var job = (IJob)Activator.CreateInstance(jobInfo.Type);
            var cancel = new CancellationTokenSource();
            lock (scheduled)
            {
                if (scheduled.TryGetValue(jobInfo.Identifier, out var previous))
                    previous.Cancel();
                scheduled[jobInfo.Identifier] = cancel;
            }

            var period = interval ?? jobInfo.PeriodicTime ?? DefaultPeriod;
            Task.Run(() => RunPeriodically(job, jobInfo, period, cancel.Token));
            return Task.CompletedTask;
        }

        public Task Cancel(string jobIdentifier)
        {
            lock (scheduled)
            {
                if (scheduled.TryGetValue(jobIdentifier, out var cancel))
                {
                    cancel.Cancel();
                    scheduled.Remove(jobIdentifier);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A job that throws is written to the debug output and runs again at its next time.
        /// </summary>
        static async Task RunPeriodically(IJob job, JobInfo jobInfo, TimeSpan period, CancellationToken cancelToken)
        {
            while (!cancelToken.IsCancellationRequested)
            {
                try
                {
                    await job.Run(jobInfo, cancelToken).ConfigureAwait(false);
                }
                catch (Exception ex) when (!(ex is OperationCanceledException))
                {
                    System.Diagnostics.Debug.WriteLine($"Shiny job {jobInfo.Identifier}: {ex}");
                }

                try
                {
                    await Task.Delay(period, cancelToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }
        }
    }
}
