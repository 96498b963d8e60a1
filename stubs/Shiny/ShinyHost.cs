// Stand-in for Shiny (package Shiny.Core): the container that the startup class fills and the app resolves from.
using System;
using Microsoft.Extensions.DependencyInjection;
using Shiny.Jobs;

namespace Shiny
{
    public static class ShinyHost
    {
        static IServiceProvider container;

        /// <summary>
        /// What the platform head does at launch: the job manager, the startup's services, then the platform's.
        /// </summary>
        public static void Init(ShinyStartup startup, Action<IServiceCollection> platformBuild = null)
        {
            var services = new ServiceCollection();
            services.AddSingleton<IJobManager, JobManager>();
            startup?.ConfigureServices(services);
            platformBuild?.Invoke(services);
            container = services.BuildServiceProvider();
        }

        public static T Resolve<T>()
        {
            if (container == null)
                throw new InvalidOperationException("ShinyHost.Init has not been called");

            return container.GetService<T>();
        }
    }
}
