/*
 * Times an operation and reports the elapsed milliseconds through ReportService.Track. When event
 * tracking is disabled in the client options, nothing is timed or reported.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public class EventTrackWatch
    {
        private readonly Stopwatch _stopwatch;

        /// <summary>
        /// Reads 0 when tracking was off at construction, so no stopwatch exists.
        /// </summary>
        public long ElapsedMilliseconds => _stopwatch?.ElapsedMilliseconds ?? 0;

        public EventTrackWatch()
        {
            if (Configuration.ClientOptions.IsEventTrackEnabled)
            {
                _stopwatch = Stopwatch.StartNew();
            }
        }

        public static EventTrackWatch GetNewStarted()
        {
            return new EventTrackWatch();
        }

        /// <summary>
        /// Caller attributes fill in the calling method, file and line, so callers normally pass
        /// only an identifier and optionally a URI.
        /// </summary>
        public void StopAndTrack(string trackIdentifier = null,
            [CallerMemberName]string callingMethod = null,
            [CallerFilePath]string callerFilePath = null,
            [CallerLineNumber]int callerLineNumber = 0,
            string uri = null)
        {
            if (!Configuration.ClientOptions.IsEventTrackEnabled)
            {
                return;
            }

            _stopwatch.Stop();
            ReportService.Track(trackIdentifier, null, callingMethod, callerFilePath, callerLineNumber, uri, _stopwatch.ElapsedMilliseconds);
        }
    }
}
