/*
 * Defines a job page whose constructor loads its XAML-declared interface through
 * InitializeComponent.
 */
namespace TelnoTor.Mobile.MelleMex.Pages.Print
{
	public partial class UploadSiteDocPage : BaseJobPage
	{
		public UploadSiteDocPage()
		{
			InitializeComponent();
		}
	}
}
