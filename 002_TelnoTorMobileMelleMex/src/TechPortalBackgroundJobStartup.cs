/*
 * At startup, configures Shiny to use its foreground job service, passing a 30-second TimeSpan.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Shiny;

namespace TelnoTor.Mobile.MelleMex
{
    public class TechPortalBackgroundJobStartup : ShinyStartup
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.UseJobForegroundService(TimeSpan.FromSeconds(30));
        }
    }
}
