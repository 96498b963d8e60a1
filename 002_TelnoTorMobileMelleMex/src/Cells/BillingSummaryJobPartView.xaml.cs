/*
 * Code-behind for a view whose XAML layout is compiled at build time, deriving from CommandView.
 */
using TelnoTor.Mobile.MelleMex.Cells.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillingSummaryJobPartView : CommandView
	{
		public BillingSummaryJobPartView ()
		{
			// Loads the controls declared in the paired XAML, so they exist before use.
			InitializeComponent ();
		}
	}
}
