/*
 * Builds a job comment model from raw text. It marks the comment important when the text contains
 * the <!> marker and strips every occurrence of that marker from the stored text; null text
 * becomes empty.
 */
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class CommentHelper
    {
        private const string CommentsIsImportantSymbol = "<!>";

        #region Methods
        public static JobCommentModel GetCommentModel(string text, CommentTypes type)
        {
            text ??= string.Empty;

            return new JobCommentModel
            {
                CommentType = type,
                IsImportant = text.Contains(CommentsIsImportantSymbol),
                Text = text.Replace(CommentsIsImportantSymbol, string.Empty)
            };
        }
        #endregion
    }
}
