/*
 * A Xamarin.Forms page whose layout comes from build-time compiled XAML and whose behaviour comes
 * from BaseJobPage.
 */
using TelnoTor.Mobile.MelleMex.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Runtime.CompilerServices;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OtherJobCommentsPage : BaseJobPage
	{
		#region Constructors
		public OtherJobCommentsPage()
		{
			// Builds the controls declared in the XAML, so named elements are only usable after
			// this call.
			InitializeComponent();
		}
		#endregion

	}
}
