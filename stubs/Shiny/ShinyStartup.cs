// Stand-in for Shiny (package Shiny.Core): the app's startup class registers its services here.
using Microsoft.Extensions.DependencyInjection;

namespace Shiny
{
    public abstract class ShinyStartup
    {
        public abstract void ConfigureServices(IServiceCollection services);
    }
}
