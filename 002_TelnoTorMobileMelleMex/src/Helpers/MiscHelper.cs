/*
 * Rounds counts to coarser steps as they grow larger, and extracts a method name from a service
 * URI.
 */
using System;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class MiscHelper
    {
        public static double Rounded(this long valuel)
        {
            var valueD = (double)valuel;

            // Example: 730 falls in the under-1000 band, where 730/200 = 3.65 rounds to 4, giving
            // 800.
            if (valueD < 50)
                return Math.Round(valueD / 10) * 10;
            if (valueD < 100)
                return Math.Round(valueD / 50) * 50;
            if (valueD < 1000)
                return Math.Round(valueD / 200) * 200;
            if (valueD < 10000)
                return Math.Round(valueD / 1000) * 1000;
            return Math.Round(valueD / 5000) * 5000;
        }

        private static string[] split = { ".svc/", "?" };
        /// <summary>
        /// Removes "//", then returns the piece between ".svc/" and "?".
        /// </summary>
        public static string GetMethodName(this string uri) => uri?.Replace(@"//", "").Split(split, 3, StringSplitOptions.RemoveEmptyEntries)[1];
    }
}
