/*
 * Builds the comment-entry page on the shared single-editor base page, then turns off effects on
 * its editor field once the XAML layout has been created.
 */
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddJobCommentPage : SingleEditorPage
    {
        public AddJobCommentPage()
        {
            InitializeComponent();
            // This call must follow InitializeComponent, because that call creates layout10 from
            // the XAML.
            HandlePageStyles();
        }

        private void HandlePageStyles()
        {
            layout10.EditorField.IsEffectsApplied = false;
        }
    }
}
