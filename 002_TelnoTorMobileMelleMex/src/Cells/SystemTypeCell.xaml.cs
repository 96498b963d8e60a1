/*
 * Code-behind for a Cells.Base.CommandView subclass whose constructor builds its content from
 * build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemTypeCell : Cells.Base.CommandView
    {
        public SystemTypeCell()
        {
            InitializeComponent();
        }
    }
}
