/*
 * Code-behind for a view derived from Cells.Base.CommandView; its constructor loads XAML compiled
 * at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetCustomerView : Cells.Base.CommandView
    {
        public GetCustomerView()
        {
            InitializeComponent();
        }
    }
}
