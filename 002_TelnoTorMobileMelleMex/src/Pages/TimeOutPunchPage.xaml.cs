/*
 * Page whose constructor builds the controls declared in its paired XAML markup.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages 
{
	public partial class TimeOutPunchPage : CustomizedBackButtonPage
	{
		public TimeOutPunchPage ()
		{
			InitializeComponent ();
		}
	}
}
