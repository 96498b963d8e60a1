// Stand-in for Fusillade (package fusillade): a message handler with a limit on the bytes it may read.
using System.Net.Http;

namespace Fusillade
{
    public class LimitingHttpMessageHandler : DelegatingHandler
    {
        public LimitingHttpMessageHandler() { }

        public LimitingHttpMessageHandler(HttpMessageHandler innerHandler) : base(innerHandler) { }

        /// <summary>
        /// Bytes left to read; null means no limit.
        /// </summary>
        public long? BytesLeft { get; private set; }

        public void ResetLimit(long? maxBytesToRead = null)
        {
            BytesLeft = maxBytesToRead;
        }
    }
}
