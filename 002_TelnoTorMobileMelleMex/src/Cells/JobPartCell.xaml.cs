/*
 * Code-behind for a CommandViewCell whose whole layout comes from its paired XAML.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Cells.Base;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	public partial class JobPartCell : CommandViewCell
	{
		public JobPartCell()
		{
			InitializeComponent();
		}
	}
}
