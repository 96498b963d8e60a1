/*
 * Code-behind for a XAML view derived from CustomContentView; XamlCompilation makes its markup
 * compile at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.Cells.Base;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimeCardDayDetailView : CustomContentView
	{
		public TimeCardDayDetailView()
		{
			InitializeComponent();
		}
	}
}
