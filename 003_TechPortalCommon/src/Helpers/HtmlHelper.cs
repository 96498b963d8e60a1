/*
 * String extensions for HTML: stripping tags and line breaks, taking out the content of the body
 * element, and wrapping text in a small page. Both regex methods use Singleline, so their patterns
 * can match across newlines.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace TechPortal.Common.Helpers
{
    public static class HtmlHelper
    {
        public static string StripHtmlTags(this string html)
        {
            // The non-greedy <.*?> removes each tag on its own and the group removes every CR and
            // LF; one pass then turns each pair of spaces into one, so "<b>a</b>\r\n  b" becomes
            // "a b", while three spaces still leave two. Regex.Replace throws on null input.
            return Regex
                .Replace(html, "<.*?>|(\n|\r|\r\n)", string.Empty, RegexOptions.Compiled | RegexOptions.Singleline)
                ?.Replace("  ", " ")
                ?.Trim();
        }

        public static string ExtractBodyFromHtml(this string html)
        {
            var match = Regex.Match(html, @"<\s*body.*?>(.*?)<\s*/\s*body\s*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // Returns the input unchanged when no body element matches; otherwise group 1 holds
            // the content up to the first closing body tag.
            if (!match.Success || match.Groups?.Count != 2)
            {
                return html;
            }

            return match.Groups[1].Value;
        }
        public static string WrapStringWithHtmlTags(this string value)
        {
            var builder = new StringBuilder();
            builder.Append("<html><head>");
            builder.Append("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no\">");
            // The style text is not interpolated, so {textColor} and {backgroundColor} reach the
            // output exactly as written.
            builder.Append("</head> <body style=\"color:{textColor};background-color:{backgroundColor};\">");
            builder.Append(value);
            builder.Append("</body></html>");

            return builder.ToString();
        }
    }
}
