/*
 * Code-behind for a notification list cell that only loads its XAML layout.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.Notifications
{
    public partial class JobNotificationCell : ViewCell
    {
        public JobNotificationCell()
        {
            InitializeComponent();
        }
    }
}
