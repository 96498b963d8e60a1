/*
 * String separators; Comma and Hyphen already carry their surrounding spaces, so callers add none.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal class PropertyDelimiter
    {
        internal const string
            Space = " ",
            Comma = ", ",
            Hyphen = " - ";
    }
}
