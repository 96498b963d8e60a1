/*
 * Backs a ViewCell whose layout is declared in XAML and built when the cell is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    public partial class JobCommentImportantViewCell : ViewCell
    {
		public JobCommentImportantViewCell()
		{
			InitializeComponent();
		}
	}
}
