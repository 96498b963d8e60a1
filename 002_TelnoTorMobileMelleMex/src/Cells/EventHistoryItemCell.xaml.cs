/*
 * A Xamarin.Forms list cell whose constructor builds its visual layout from the paired XAML
 * markup.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Resources;


namespace TelnoTor.Mobile.MelleMex.Cells
{
	public partial class EventHistoryItemCell : ViewCell
	{
		public EventHistoryItemCell ()
		{
			InitializeComponent ();
		}
	}
}
