/*
 * Code-behind for a BasePage subclass whose constructor only builds its XAML-declared controls.
 */
namespace TelnoTor.Mobile.MelleMex.Pages.TestSupport
{
    public partial class RequestTrackRecordsPage : BasePage
    {
        public RequestTrackRecordsPage()
        {
            InitializeComponent();
        }
    }
}
