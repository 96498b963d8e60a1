/*
 * Code-behind for a cell built from its compiled XAML, inheriting all behavior from
 * ExclusiveCheckImageTextCell.
 */
using TelnoTor.Mobile.MelleMex.Cells.Base;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Zones
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZoneEquipmentLocationCell : ExclusiveCheckImageTextCell
    {
        public ZoneEquipmentLocationCell()
        {
            // Must run first, because named XAML elements stay null until it does.
            InitializeComponent();
        }
    }
}
