/*
 * Code-behind for a CommandViewCell whose content is declared in its paired XAML.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Cells.Base;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	public partial class PartItemCell : CommandViewCell
	{
		public PartItemCell()
		{
			// Loads that XAML layout; without this call the cell has no content.
			InitializeComponent();
		}
	}
}
