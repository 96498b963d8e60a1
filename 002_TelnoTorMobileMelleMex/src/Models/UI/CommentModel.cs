/*
 * Holds a stored job comment for display, with its title, a changing user's title and two
 * visibility flags, on top of GropedUiModel.
 */
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    class CommentModel : GropedUiModel
    {
        public JobCommentModel Comment { get; set; }
        public string Title { get; set; }
        public string ChangeUserTitle { get; set; }
        public bool IsVisibleToCustomer { get; set; }
        public bool IsChangeUserTitleVisible { get; set; }
    }
}
