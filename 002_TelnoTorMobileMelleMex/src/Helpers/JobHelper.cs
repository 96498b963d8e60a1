/*
 * Treats a job number as valid when it is non-empty and contains nine consecutive digits anywhere,
 * because the pattern is not anchored.
 */
using System.Text.RegularExpressions;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class JobHelper
    {
        public static bool IsJobNoValid(string jobNoStr)
        {
            return !string.IsNullOrEmpty(jobNoStr) && Regex.Match(jobNoStr, @"[0-9]{9}", RegexOptions.Compiled)?.Success == true;
        }
    }
}
