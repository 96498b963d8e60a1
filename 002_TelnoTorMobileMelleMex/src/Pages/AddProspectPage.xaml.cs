/*
 * Page code-behind whose constructor only loads its XAML-declared layout.
 */
namespace TelnoTor.Mobile.MelleMex.Pages
{
	public partial class AddProspectPage : global::TelnoTor.Mobile.MelleMex.Pages.BasePage
	{
		
		public AddProspectPage ()
		{
			// Builds the controls declared in the paired XAML file.
			InitializeComponent ();
		}
	}
}
