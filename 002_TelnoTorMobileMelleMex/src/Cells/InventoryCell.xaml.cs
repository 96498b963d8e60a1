/*
 * A list cell built on CommandViewCell whose constructor loads its layout from the paired XAML
 * markup.
 */
using TelnoTor.Mobile.MelleMex.Cells.Base;
using Xamarin.Forms;


namespace TelnoTor.Mobile.MelleMex.Cells
{
	public partial class InventoryCell : CommandViewCell
	{
		public InventoryCell ()
		{
			InitializeComponent ();
		}
	}
}
