/*
 * Single-editor page for a site's subdivision that attaches a max-length validator behavior,
 * limited to 30, to the inherited editor field.
 */
namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    using TelnoTor.Mobile.MelleMex.Behaviors;
    using TelnoTor.Mobile.MelleMex.Pages.Base;

    internal class SiteSubdivisionPage : SingleEditorPage
    {
        public SiteSubdivisionPage() : base()
        {
            this.PageLayout.EditorField.Behaviors.Add(new MaxLengthEditorValidator
            {
                MaxLength = 30
            });
        }
    }
}
