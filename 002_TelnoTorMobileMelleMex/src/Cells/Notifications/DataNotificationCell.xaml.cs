using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Notifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataNotificationCell : ViewCell
    {
        public DataNotificationCell()
        {
            // One stored record: the message its last send left, in bold while it is new.
            InitializeComponent();
        }
    }
}
