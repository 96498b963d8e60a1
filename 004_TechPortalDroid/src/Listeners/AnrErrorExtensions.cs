using System;
using System.Collections.Generic;
using Xamarin.ANRWatchDog;

namespace TechPortal.Droid.Listeners
{
    internal static class AnrErrorExtensions
    {
        /// <summary>
        /// The watchdog's message followed by its causes' messages, one per line; the causes name
        /// the threads whose stacks were taken. Null when none has a message.
        /// </summary>
        public static string GetDescription(this ANRError error)
        {
            var lines = new List<string>();
            for (Exception e = error; e != null; e = e.InnerException)
            {
                if (!string.IsNullOrEmpty(e.Message))
                    lines.Add(e.Message);
            }

            return lines.Count == 0 ? null : string.Join(Environment.NewLine, lines);
        }
    }
}
