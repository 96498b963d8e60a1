// Stand-in for the App Center SDK core (package Microsoft.AppCenter): telemetry cannot be sent from here,
// so what the app hands over is written to the debug output.
using System;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// Starts the given services (Analytics, Crashes) under the app secret.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Debug.WriteLine($"AppCenter: start {string.Join(", ", (services ?? new Type[0]).Select(s => s?.Name))}");
        }

        public static void SetUserId(string userId)
        {
            Debug.WriteLine($"AppCenter: user {userId}");
        }
    }
}
