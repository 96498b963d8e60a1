// Stand-in for Shiny (package Shiny.Core): registering the job runner.
using System;
using Microsoft.Extensions.DependencyInjection;
using Shiny.Jobs;

namespace Shiny
{
    public static class JobServiceCollectionExtensions
    {
        /// <summary>
        /// Scheduled jobs run every interval while the app is up, in place of their own periodic time.
        /// </summary>
        public static void UseJobForegroundService(this IServiceCollection services, TimeSpan interval)
        {
            services.AddSingleton<IJobManager>(_ => new JobManager(interval));
        }
    }
}
