/*
 * Code-behind for a XAML page derived from CustomizedBackButtonPage, adding no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Pages.Job {
	public partial class FireWatchPage : CustomizedBackButtonPage {
		public FireWatchPage () {
			// Builds the XAML-declared layout; named elements are usable only after this.
			InitializeComponent ();
		}
	}
}
