/*
 * Code-behind for a page whose XAML-compiled layout gets one toolbar item built in code: a send
 * button whose command and enabled state both bind, through the page's binding context, to an
 * ImagePreviewViewModel.
 */
using TelnoTor.Mobile.MelleMex.Converters;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Print;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Print
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePreviewPage : BasePage
    {
        public ImagePreviewPage()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            var shareToolbarItem = new ToolbarItem
            {
                Text = Texts.ButtonSend
            };

            // The path resolves against the binding context; nameof only checks the name exists on
            // ImagePreviewViewModel.
            shareToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(ImagePreviewViewModel.SendEmailCommand));
            // IsEnabled does not take IsBusy directly but runs it through InvertedBoolConverter,
            // so the button's availability follows the converted busy flag.
            shareToolbarItem.SetBinding(MenuItem.IsEnabledProperty,
                new Binding(nameof(ImagePreviewViewModel.IsBusy), converter: new InvertedBoolConverter()));

            ToolbarItems.Add(shareToolbarItem);
        }
    }
}
