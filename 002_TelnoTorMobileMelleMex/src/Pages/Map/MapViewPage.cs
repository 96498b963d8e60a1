/*
 * Defines a Xamarin.Forms job page that sets a fixed title, then loads its XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelnoTor.Mobile.MelleMex.ViewModels;

namespace TelnoTor.Mobile.MelleMex.Pages.Map
{
    public partial class MapViewPage : BaseJobPage
    {
        public MapViewPage()
        {
            Title = "Site Location";
            InitializeComponent();
        }
    }
}
