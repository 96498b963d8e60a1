/*
 * Code-behind for a XAML page derived from BaseJobPage; the constructor only loads its compiled
 * layout.
 */
using TelnoTor.Mobile.MelleMex.Cells;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Inventory;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Inventory
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TruckItemsPage : BaseJobPage
    {
		public TruckItemsPage()
		{
			// Builds the XAML-declared controls; named elements stay null until this call runs.
			InitializeComponent();
        }
	}
}
