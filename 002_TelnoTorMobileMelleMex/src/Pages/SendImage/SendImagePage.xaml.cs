/*
 * Loads the send-image page from its compiled XAML, then nudges two elements' margins and sizes
 * the items view to a quarter of the device screen height.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Pages.SendImage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendImagePage : CustomizedBackButtonPage
    {
        public SendImagePage ()
        {
            InitializeComponent ();

            // The negative left margin, equal to the default control padding, extends the
            // underline leftward by that padding.
            jobNoEntryControl.Underline.ModifyMargin(ThicknessSide.Left, -Dimensions.DefaultControlLeftPadding);
            itemsViewSeparator.ModifyMargin(ThicknessSide.Top, -1);

            // For example, a reported screen height of 800 gives a height request of 200.
            float relativeHeight = (float)DependencyService.Get<IInfoService>().DeviceScreenHeight / 4f;

            itemsView.HeightRequest = relativeHeight;
        }
    }
}
