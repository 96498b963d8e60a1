/*
 * Shows an HTML body in a popup web view, with a title and a button that removes the popup. The
 * constructor fills the color placeholders in the HTML, sizes the web view as a clamped percentage
 * of the main page height, and wires the button command and a navigation handler. Taps on web,
 * mail, Skype and phone links are cancelled in the web view and passed to the system launcher or
 * dialer, and the handler is detached when the popup closes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Styles;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Modal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RichTextPopUpPage : PopupPage, IPopupWithTitle
    {
        private ICommand _actionCommand;

        public ICommand ActionCommand
        {
            get => _actionCommand;
            set
            {
                // Setting the same command again skips the change notification, so bindings are
                // not refreshed for nothing.
                if (Equals(_actionCommand, value))
                    return;

                _actionCommand = value;
                OnPropertyChanged(nameof(ActionCommand));
            }
        }

        private HtmlWebViewSource _webViewSource;

        public HtmlWebViewSource WebViewSource
        {
            get => _webViewSource;
            set
            {
                if (Equals(_webViewSource, value))
                    return;

                _webViewSource = value;
                OnPropertyChanged(nameof(WebViewSource));
            }
        }

        /// <summary>
        /// Null-safe, so this returns null if the title element does not exist.
        /// </summary>
        public string PopupTitle => title?.Text;

        /// <summary>
        /// This constructor leaves WebViewSource and ActionCommand null and attaches no navigation
        /// handler.
        /// </summary>
        public RichTextPopUpPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize with custom params
        /// </summary>
        /// <param name="titleText">Title</param>
        /// <param name="html">Body of popup</param>
        /// <param name="heightPercent">Default popup height from screen in percent [10-75]</param>
        /// <param name="submitButtonText">Submit button text</param>
        public RichTextPopUpPage(string titleText, string html, int heightPercent, string submitButtonText)
        {
            InitializeComponent();

            title.Text = titleText;
            okButton.Text = submitButtonText;

            webView.Navigating += OnNavigating;

            // A null html stays null, because the null-conditional chain skips both Replace calls.
            html = html?.Replace("{textColor}", ColorHelper.ToHexColor(AppStyles.ColorSet.TextFieldTextColor))
                ?.Replace("{backgroundColor}", ColorHelper.ToHexColor(AppStyles.ColorSet.MainSecondaryColor));

            // The int is promoted to double, so 50 gives 0.5 rather than 0 after the division. A
            // value of 5 is clamped to 10, giving 0.1 × 800 = 80 on an 800-high page.
            webView.HeightRequest =
                GetHeightCoefficient(heightPercent) / 100 * Application.Current.MainPage.Height;

            WebViewSource = new HtmlWebViewSource { Html = html };

            ActionCommand = new Command(async () => await ClosePopupAsync());
        }

        private static double GetHeightCoefficient(double heightPercent)
        {
            if (heightPercent < 10.0)
                return 10.0;
            if (heightPercent > 75.0)
                return 75.0;
            return heightPercent;
        }

        private async Task ClosePopupAsync()
        {
            // Checking the stack makes a second tap after removal do nothing.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
            {
                webView.Navigating -= OnNavigating;
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
        }

        private async void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                if (e.Url.StartsWith("http") || e.Url.StartsWith("mailto:") || e.Url.StartsWith("skype:"))
                {
                    // Cancel is set before the await, so the web view does not load the link
                    // itself. "http" also matches https links.
                    e.Cancel = true;
                    await Launcher.TryOpenAsync(new Uri(e.Url));
                }
                else if (e.Url.StartsWith("tel:"))
                {
                    e.Cancel = true;
                    await DialHelper.Dial(e.Url.Replace("tel:", string.Empty), false);
                }
            }
            catch (Exception exception)
            {
                // The handler is async void, so exceptions such as a malformed Uri are reported
                // here rather than left to escape the handler.
                ReportService.Report(exception, null);
            }
        }
    }
}
