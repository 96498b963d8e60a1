/*
 * Xamarin.Forms page built from compiled XAML, changing only how the base page sets padding.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobsNotificationsPage : BasePage
    {
        public JobsNotificationsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pads through SetIosStatusBarPadding instead of the base behaviour.
        /// </summary>
        protected override void SetPadding() => SetIosStatusBarPadding();
    }
}
