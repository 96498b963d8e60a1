/*
 * Static telemetry helpers built on App Center. Track adds request and caller details to a
 * property table and sends an Analytics event, Report sends exceptions to Crashes, and Log echoes
 * values to the console. ReportIfMultiPopupIssue keeps per-popup counts in a shared static
 * dictionary and, on a fast repeat, calls TrackWithStackTrace, which both reports an exception and
 * tracks an event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using TelnoTor.Mobile.MelleMex.Helpers;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public static class ReportService
    {
        private const string OperationParamSeparator = "operationId=";

        private static string[] _operationSeparator = new[] { OperationParamSeparator };

        private static char[] _querySeparator = new[] { '&' };

        public static string AppCenterIosSecretKey => "<APP_CENTER_IOS_SECRET>";

        public static string AppCenterAndroidSecretKey => "<APP_CENTER_ANDROID_SECRET>";

        /// <summary>
        /// Fixed keys go in with Add, so a caller-supplied table that already holds method, opId,
        /// callId, mtr, time or rtime throws; the caller's dictionary is changed in place.
        /// </summary>
        public static void Track
        (
            this string trackIdentifier,
            IDictionary<string, string> table = null,
            [CallerMemberName] string callingMethod = null,
            [CallerFilePath] string callerFilePath = null,
            [CallerLineNumber] int callerLineNumber = default,
            string uri = null,
            long elapsedMilliseconds = 0)
        {

            table = table ?? new Dictionary<string, string>();

            if (!string.IsNullOrWhiteSpace(uri))
            {
                var method = MiscHelper.GetMethodName(uri);
                table.Add("method", method);
                if (uri.Contains(OperationParamSeparator))
                {
                    // Takes the text after the last operationId= and cuts it at the first '&'; for
                    // example ...?operationId=42&x=1 yields 42.
                    var opId = uri.Split(_operationSeparator, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();

                    if (opId?.Contains("&") == true)
                    {
                        opId = opId.Split(_querySeparator)?.FirstOrDefault();
                    }

                    table.Add("opId", opId);
                }
            }

            var currentId = $"{Path.GetFileName(callerFilePath?.Replace("\\", "/"))}:{callingMethod}:{callerLineNumber}";
            if (trackIdentifier == null)
            {
                trackIdentifier = currentId;
            }

            table.Add("callId", currentId);
            table.Add("mtr", Thread.CurrentThread.ManagedThreadId == 1 ? "y" : "n");
            table.Add("time", elapsedMilliseconds.ToString());
            table.Add("rtime", MiscHelper.Rounded(elapsedMilliseconds).ToString());

            Analytics.TrackEvent(trackIdentifier, table);
        }

        public static void Report(this Exception ex, IDictionary<string, string> properties = null)
        {
            Crashes.TrackError(ex, properties);
        }

        /// <summary>
        /// The attribute drops calls to this method from builds compiled without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        public static void LogDebug(this string message)
        {
        }

        [Conditional("DEBUG")]
        public static void LogDebug(this Exception ex)
        {
        }

        /// <summary>
        /// Prints when either the value or the tag is non-null and always returns the value, so it
        /// can wrap an expression inline.
        /// </summary>
        public static T Log<T>(this T value, string tag = null)
        {
            if (value != null || tag != null)
            {
                Console.WriteLine($"{tag}: {value}");
            }
            return value;
        }

        /// <summary>
        /// Per-popup call count and the time the current window started; entries are never removed.
        /// </summary>
        private static Dictionary<string, (int Count, DateTime FirstCall)> callsCounter =
            new Dictionary<string, (int, DateTime)>();

        /// <summary>
        /// Reporting multi call of very similar popups that happen in the short time interval.
        /// Reporting identifies when two sequenced calls happen in a short time, and then the counter resets.
        /// </summary>
        /// <param name="popupId"></param>
        public static void ReportIfMultiPopupIssue(string popupId)
        {
            var now = DateTime.Now;
            if (!callsCounter.ContainsKey(popupId))
            {
                callsCounter.Add(popupId, (Count: 0, FirstCall: DateTime.Now));
            }

            // The tuple is a value type, so this is a copy, and the write-back at the end is what
            // stores the update.
            var data = callsCounter[popupId];

            data.Count++;
            if (data.Count >= 2)
            {
                // Measured from the window start, not from the previous call: calls at 0 ms and
                // 300 ms report, calls at 0 ms and 700 ms do not.
                double timeSpanBetweenInitialCalls = (now - data.FirstCall).TotalMilliseconds;

                // assuming a proper human wouldn't go back so fast:
                if (data.Count == 2 && timeSpanBetweenInitialCalls > 0 && timeSpanBetweenInitialCalls < 600)
                {
                    $"Supposed MultiPopup count: {data.FirstCall} id:{popupId.GetHashCode()} desc: {popupId}"
                           .TrackWithStackTrace();
                }

                // On the third call the window restarts at now with count zero, so the next call
                // becomes count 1 and a later pair can report again.
                if (data.Count >= 3)
                {
                    // throws away, why bother, rare issue anyway:-)
                    data.Count = 0;
                    data.FirstCall = now;
                }
            }

            callsCounter[popupId] = data;
        }

        public static void TrackWithStackTrace
        (
            this string popupId,
            [CallerMemberName] string callingMethod = null,
            [CallerFilePath] string callerFilePath = null,
            [CallerLineNumber] int callerLineNumber = default
        )
        {
            try
            {
                // Throwing and catching gives Crashes a real Exception object whose message
                // carries the current stack trace.
                string stackTrace = Environment.StackTrace;

                throw new Exception($"{popupId}\\n stack: \\n {stackTrace} ");
            }
            catch (Exception e)
            {
                var currentJob = App.CurrentViewModel?.techJob;

                var properties = new Dictionary<string, string>
                {
                    { "Popup ID", popupId }, { "Emp No", App.Tech?.emp_no.ToString() },
                    { "Tech job", currentJob == null ? "(empty job)" : $"JobNo: {currentJob.JobNo}" },
                };

                // The event sent after the report forwards the original caller info, so callId
                // points at the code that raised the popup; its name keeps only the first 20
                // characters plus the hash code.
                Report(e, properties);

                $"Event '{new string(popupId.Take(20).ToArray())}' id:{popupId.GetHashCode()}".Track(properties,
                    callingMethod, callerFilePath, callerLineNumber);
            }
        }

        /// <summary>
        /// Caller info is filled in at the Track call inside this method, so callId names this
        /// method rather than its caller.
        /// </summary>
        public static void ReportIfDatabaseCorruptionIssue()
        {
            var currentJob = App.CurrentViewModel?.techJob;
            
            var properties = new Dictionary<string, string>
            {
                { "Device Phone", App.DevicePhone }, { "Tech job", currentJob == null ? "(empty job)" : $"JobNo: {currentJob.JobNo}" },
            };

            $"Supposed database failure id:{App.DevicePhone?.GetHashCode()}"
                       .Track(properties);
        }
    }
}
