/*
 * Code-behind for a MultiThemePageStackLayout subclass whose content comes from compiled XAML.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JobCommentImportantView : MultiThemePageStackLayout
	{
		public JobCommentImportantView()
		{
			// Creates the XAML-declared children of the view.
			InitializeComponent();
		}
	}
}
