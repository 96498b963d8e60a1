/*
 * Code-behind for a stack layout that only loads its XAML-defined content.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.Notifications
{
    public partial class JobNotificationsCellView : StackLayout
    {
        public JobNotificationsCellView()
        {
            InitializeComponent();
        }
    }
}
