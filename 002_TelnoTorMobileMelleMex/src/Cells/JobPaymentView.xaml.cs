/*
 * Code-behind for a view derived from CommandView whose controls are defined in XAML compiled at
 * build time.
 */
using TelnoTor.Mobile.MelleMex.Cells.Base;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	// ReSharper disable once RedundantExtendsListEntry
	public partial class JobPaymentView : CommandView
	{
		public JobPaymentView()
		{
			// Builds the XAML-declared controls; code must not touch named elements before this
			// runs.
			InitializeComponent();
		}
	}
}
