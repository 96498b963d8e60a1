/*
 * Code-behind for a compiled XAML cell that extends CheckImageTextCell; construction only loads
 * its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Cells.Base;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimeCardPayPeriodDatesCell : CheckImageTextCell
	{
		public TimeCardPayPeriodDatesCell()
		{
			InitializeComponent();
		}
    }
}
