using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Modal
{
    /// <summary>
    /// Progress popup: a title, a running spinner and a text. It stays until the popups are hidden
    /// (PopupService.HidePopupPages); a background tap does not close it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpPage
    {
        public PopUpPage(string titleText, string text)
        {
            InitializeComponent();

            title.Text = titleText;
            this.text.Text = text;
        }
    }
}
