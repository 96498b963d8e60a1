/*
 * Settings page code-behind that builds its compiled XAML content and picks the blockable
 * progress-indicator control template.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.More.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeAppLanguagePage
    {
        public ChangeAppLanguagePage()
        {
            // Builds the elements declared in the page's XAML.
            InitializeComponent();
        }

        protected override void SetTemplate()
        {
            SetTemplate<ControlTemplates.ProgressIndicatorBlockableTemplate>();
        }
    }
}
