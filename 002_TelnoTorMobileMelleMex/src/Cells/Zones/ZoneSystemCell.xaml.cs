/*
 * Code-behind for a view built from its compiled XAML, with behavior inherited from CommandView.
 */
using TelnoTor.Mobile.MelleMex.Cells.Base;
using TelnoTor.Mobile.MelleMex.Extensions.Xaml;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Zones
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZoneSystemCell : CommandView
    {
        public ZoneSystemCell()
        {
            // Creates the children declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
