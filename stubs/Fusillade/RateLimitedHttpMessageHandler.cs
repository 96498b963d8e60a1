// Stand-in for Fusillade (package fusillade): the message handler that sends requests at a priority.
// Here every request is handed on to the inner handler as it comes.
using System.Net.Http;

namespace Fusillade
{
    public class RateLimitedHttpMessageHandler : LimitingHttpMessageHandler
    {
        public RateLimitedHttpMessageHandler(HttpMessageHandler handler, Priority basePriority)
            : base(handler)
        {
            BasePriority = basePriority;
        }

        public Priority BasePriority { get; }
    }
}
