namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages\\TimeCard\\RmrCommissionPage.xaml")]
    public partial class RmrCommissionPage : global::TelnoTor.Mobile.MelleMex.Pages.CustomizedBackButtonPage
    {
        public RmrCommissionPage()
        {
            // Builds the controls declared in RmrCommissionPage.xaml; call before touching them.
            InitializeComponent();
        }
    }
}
