/*
 * Code-behind for a compiled-XAML job page whose title comes from a shared action-title constant.
 */
using TelnoTor.Mobile.MelleMex.Models.Constants;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class GenerateApNoPage : BaseJobPage
	{
	    public GenerateApNoPage ()
		{
			InitializeComponent ();
		    // Set after InitializeComponent, so it replaces any Title set in the XAML.
		    Title = ActionTitleConsts.GenerateApNo.Text;
        }
	}
}
