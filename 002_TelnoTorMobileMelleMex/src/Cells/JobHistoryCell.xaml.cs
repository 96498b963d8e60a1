/*
 * Backs a ViewCell whose constructor loads the layout declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	public partial class JobHistoryCell : ViewCell
    {
		public JobHistoryCell ()
		{
			InitializeComponent();
		}
	}
}
