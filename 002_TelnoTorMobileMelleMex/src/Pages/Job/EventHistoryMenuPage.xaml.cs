/*
 * Code-behind for the job's event history menu page; it only loads its XAML.
 */
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventHistoryMenuPage : BaseJobPage
    {
        public EventHistoryMenuPage() => InitializeComponent();
    }
}
