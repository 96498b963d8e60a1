/*
 * Shows a web form with a busy indicator: the navigating and navigated handlers set IsBusy on the
 * bound view model, and on iOS each finished load also gets a fixed, non-zoomable viewport and is
 * scrolled to the top.
 */
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.More;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.More
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewFormPage : AppUpdateNotifierBasePage
    {
        public WebViewFormPage()
        {
            InitializeComponent();
        }

        public void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            UpdateIsBusy(true);
        }

        public void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (App.IsiOS)
            {
                // The viewport tag is appended after load, locking width to the device and
                // disabling pinch zoom.
                webView.Eval("document.head.innerHTML+='<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no\">';");
                webView.Eval("document.body.scrollTop = document.documentElement.scrollTop = 0;");
            }
            UpdateIsBusy(false);
        }

        public void UpdateIsBusy(bool value)
        {
            // A null or different binding context makes this a no-op, so no busy state appears.
            if (BindingContext is PardotLeadFormViewModel vm)
            {
                vm.IsBusy = value;
            }
        }
    }
}
