/*
 * Single-editor page for a site's cross street that attaches a max-length validator behavior,
 * limited to 60, to the inherited editor field.
 */
namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    using TelnoTor.Mobile.MelleMex.Behaviors;
    using TelnoTor.Mobile.MelleMex.Pages.Base;

    internal class SiteCrossStreetPage : SingleEditorPage
    {
        public SiteCrossStreetPage() : base()
        {
            this.PageLayout.EditorField.Behaviors.Add(new MaxLengthEditorValidator
            {
                MaxLength = 60
            });
        }
    }
}
