/*
 * Code-behind for a list cell whose whole layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Notifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpStatusNotificationCell : ViewCell
    {
        public EmpStatusNotificationCell()
        {
            // Builds the cell's views from the XAML; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
