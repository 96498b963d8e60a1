/*
 * Code-behind for a compiled XAML page derived from BaseJobPage; its constructor only loads the
 * markup.
 */
using TelnoTor.Mobile.MelleMex.Cells;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventHistoryItemsPage : BaseJobPage
    {
        public EventHistoryItemsPage()
        {
            // Builds the controls declared in the XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
