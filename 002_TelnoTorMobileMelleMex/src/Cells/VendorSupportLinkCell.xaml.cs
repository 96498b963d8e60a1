/*
 * Code-behind for a Cells.Base.CommandView subclass; the constructor creates its content from XAML
 * compiled when the project builds.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendorSupportLinkCell : Cells.Base.CommandView
    {
        public VendorSupportLinkCell()
        {
            InitializeComponent();
        }
    }
}
