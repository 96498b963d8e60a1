// Stand-in for Fusillade (package fusillade): the shared handlers, of which the app sets the byte limit
// of speculative (prefetch) requests.
namespace Fusillade
{
    public static class NetCache
    {
        public static LimitingHttpMessageHandler Speculative { get; } = new LimitingHttpMessageHandler();
    }
}
