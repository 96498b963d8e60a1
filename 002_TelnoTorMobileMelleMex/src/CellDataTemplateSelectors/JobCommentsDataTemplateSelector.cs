/*
 * Picks one of four templates for a comment row from two flags: whether the row is a header and
 * whether its comment is important.
 */
using TelnoTor.Mobile.MelleMex.Models.UI;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.CellDataTemplateSelectors
{
    internal class JobCommentsDataTemplateSelector : GenericDataTemplateSelector<CommentModel>
    {
        public DataTemplate Template3 { get; set; }

        public DataTemplate Template4 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Header rows use Template1 or Template2 and other rows use Template3 or Template4,
            // and the first of each pair is for important comments; for example, a non-header
            // important comment gets Template3.
            if (((CommentModel) item).IsHeader)
            {
                return ((CommentModel) item).Comment.IsImportant ? Template1 : Template2;
            }
            else
            {
                return ((CommentModel) item).Comment.IsImportant ? Template3 : Template4;
            }
        }
    }
}
