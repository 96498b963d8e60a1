/*
 * Code-behind for a XAML page built on BaseJobPage; it only loads its compiled markup.
 */
using TelnoTor.Mobile.MelleMex.Pages.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Systems
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiteSystemsListPage : BaseJobPage
    {
        public SiteSystemsListPage()
        {
            // Builds the controls declared in the XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
