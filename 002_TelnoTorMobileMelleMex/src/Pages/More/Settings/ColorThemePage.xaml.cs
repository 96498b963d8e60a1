/*
 * Settings page code-behind set up like the language page: it loads its compiled XAML content and
 * picks the blockable progress-indicator template.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Pages.More.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColorThemePage
    {
        public ColorThemePage()
        {
            InitializeComponent();
        }

        protected override void SetTemplate()
        {
            // The type argument decides which template this page gets.
            SetTemplate<ControlTemplates.ProgressIndicatorBlockableTemplate>();
        }
    }
}
