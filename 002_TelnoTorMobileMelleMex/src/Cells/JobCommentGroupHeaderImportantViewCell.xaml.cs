/*
 * Code-behind for a list cell whose content is built entirely from its XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JobCommentGroupHeaderImportantViewCell : ViewCell
	{
		public JobCommentGroupHeaderImportantViewCell()
		{
			InitializeComponent();
		}
	}
}
