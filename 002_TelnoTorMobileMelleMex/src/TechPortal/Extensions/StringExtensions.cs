using System;
using static TelnoTor.Mobile.MelleMex.Styles.Dimensions;

namespace TechPortal.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Returns the last characters of a string, up to a certain length.
		/// </summary>
		public static string LastChars(this string value, int maxLength)
		{
			// Null or any string no longer than maxLength comes back unchanged, so null stays
			// null. A negative maxLength makes Substring throw. For example, "ABC12345" with
			// maxLength 4 gives "2345".
			return (value?.Length ?? 0) <= maxLength
				? value
				: value.Substring(value.Length - maxLength);
		}

		// Shortens a title for use on a back button.
		public static string ConvertToBackButtonTitle(this string value)
		{
			// Titles longer than MaxBackButtonLength keep that many leading characters plus "...",
			// so the result is three characters longer than the limit. Null passes through.
			return (value?.Length ?? 0) <= MaxBackButtonLength
				? value
				: value.Substring(0, MaxBackButtonLength) + "...";
		}

		/// <summary>
		/// Converts a string int value to a boolean. 
		/// </summary>
		/// <returns>Default value (or false) if unable to parse.</returns>
		/// <param name="value">Value.</param>
		/// <param name="defaultValue">Default value to set on return if we can't convert to a boolean.</param>
		public static bool ToBooleanOrDefault (this string value, bool defaultValue = false)
		{
			// ToLower uses the current culture, and null falls through to the default case.
			switch (value?.ToLower()) {
				case "true":
					return true;
				case "t":
					return true;
				case "1":
					return true;
				case "0":
					return false;
				case "false":
					return false;
				case "f":
					return false;
				default:
					return defaultValue;
			}
		}

		/// <summary>
		/// Converts a string boolean value to a boolean. Can be passed a valid string for the defaultvalue as well.
		/// </summary>
		/// <returns>Default value (or false) if unable to parse the string value.</returns>
		/// <param name="value">Value.</param>
		/// <param name="defaultValue">Default value (must be valid string boolean representation).</param>
		public static bool ToBooleanOrDefault (this string value, string defaultValue)
		{
			// A default that fails to parse leaves parsedDefaultValue false, and parsing accepts
			// only "true" or "false", not "1" or "t".
			Boolean.TryParse (defaultValue, out bool parsedDefaultValue);
			return value.ToBooleanOrDefault (Convert.ToBoolean(parsedDefaultValue));
		}

		/// <summary>
		/// This method ignores the case of both the value string and the string you're testing
		/// </summary>
		public static bool CaseIgnoreContains (this string value, string compareString)
		{
			// A null compareString makes IndexOf throw. An empty one always matches.
			return value.IndexOf(compareString, StringComparison.InvariantCultureIgnoreCase) >= 0;		
		}
	}
}
