/*
 * Lets the user write or edit a short comment for a job image and passes the text back when saved.
 * The page title changes to the edit wording when an existing comment is supplied.
 */
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.ViewModels.SendImage
{
    internal class ImageCommentViewModel : SingleEditorViewModel
    {
        public override string PageTitle { get; } = Texts.AddImageAddImageComment;

        public ImageCommentViewModel(TechJobModel job, string comment) : base(job, comment)
        {
            if (!string.IsNullOrEmpty(comment))
            {
                PageTitle = Texts.AddImageEditImageComment;
            }
        }

        /// <summary>
        /// Passes this type's name along with the edited text when going back.
        /// </summary>
        protected override Task SaveAsync() => BackAsync(nameof(ImageCommentViewModel), Text);

        public int TextMaxLength => 80;
    }
}
