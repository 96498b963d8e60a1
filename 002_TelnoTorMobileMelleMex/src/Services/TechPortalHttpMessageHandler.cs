namespace TelnoTor.Mobile.MelleMex.Services
{
    using System.Net.Http;
    using Fusillade;

    /// <summary>
    /// The message handler of the app's service clients: requests are queued and rate limited by
    /// priority, and identical GET requests in flight are sent once.
    /// </summary>
    public class TechPortalHttpMessageHandler : RateLimitedHttpMessageHandler
    {
        public TechPortalHttpMessageHandler(HttpMessageHandler handler, Priority basePriority)
            : base(handler, basePriority)
        {
        }
    }
}
