/*
 * Shared text tokens; NextLineSymbol emits a space, a newline, then a dash before the next item.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal class TextConstants
    {
        public const string
            CommentTagImportant = "<!>",
            TickSymbol = "✔",
            CrossSymbol = "✘",
            NextLineSymbol = " \n - ";
    }
}
