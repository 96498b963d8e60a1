/*
 * Panel location editor that reuses the shared single-editor page and caps entry at 30 characters.
 */
using TelnoTor.Mobile.MelleMex.Behaviors;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Resources;

using Xamarin.Forms;


namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    public class PanelLocationEditPage : SingleEditorPage
    {
        public PanelLocationEditPage()
        {
            // The cap is appended to the editor's behavior collection, alongside any behaviors the
            // base page added.
            PageLayout.EditorField.Behaviors.Add(new MaxLengthEditorValidator(){MaxLength =30});
        }
    }
}
