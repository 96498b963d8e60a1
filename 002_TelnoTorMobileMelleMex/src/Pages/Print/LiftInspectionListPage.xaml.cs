/*
 * Code-behind for a XAML page built on BaseJobPage, with its layout compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Cells;
using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Pages.Print
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LiftInspectionListPage : BaseJobPage
	{
		public LiftInspectionListPage()
		{
			// Builds the controls that the page's XAML defines.
			InitializeComponent();
		}
	}
}
