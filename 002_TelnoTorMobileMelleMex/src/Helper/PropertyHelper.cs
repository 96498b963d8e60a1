/*
 * Helpers that join text parts for display. Every overload ends in the IEnumerable one, which
 * drops null, empty and whitespace-only parts.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    /// <summary>
    /// Joins the non-empty parts of a display text; gives null when no part has text.
    /// </summary>
    public static class PropertyHelper
    {
        public static string AggregateStrings(IEnumerable<string> values, string separator = " ")
        {
            // For example, {"12", " ", "Main St"} joins to "12 Main St". A null sequence gives
            // null.
            var parts = values?.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            return parts == null || parts.Count == 0 ? null : string.Join(separator, parts);
        }

        public static string AggregateStrings(this string first, string second, string separator = " ") => AggregateStrings(new[] { first, second }, separator);

        /// <summary>
        /// The params overload always joins with a single space.
        /// </summary>
        public static string AggregateStrings(params string[] values) => AggregateStrings((IEnumerable<string>)values);

        /// <summary>
        /// Objects are joined by their ToString text; a null object counts as a missing part.
        /// </summary>
        public static string AggregateValues(object first, object second, string separator = " ") => AggregateStrings(first?.ToString(), second?.ToString(), separator);
    }
}
