namespace TelnoTor.Mobile.MelleMex.Services
{
    using System.Net.Http;
    using Fusillade;

    /// <summary>
    /// The message handler of the app's service clients: requests go through Fusillade's
    /// rate-limited queue at the priority given.
    /// </summary>
    public class TechPortalHttpMessageHandler : RateLimitedHttpMessageHandler
    {
        public TechPortalHttpMessageHandler(HttpMessageHandler handler, Priority basePriority)
            : base(handler, basePriority)
        {
        }
    }
}
