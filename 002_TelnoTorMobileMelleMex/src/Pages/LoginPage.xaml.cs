/*
 * Login page that hides its back button and navigation bar, applies the connection-indicator
 * template, ignores back presses, sizes the login button from the password frame and opens the
 * update link.
 */
using TelnoTor.Mobile.MelleMex.ControlTemplates;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    public partial class LoginPage : CustomizedBackButtonPage
    {
        public LoginPage()
		{
			InitializeComponent ();

			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
		}

		protected override void SetTemplate()
		{
			SetTemplate<OnlyBrokenConnectionIndicatorTemplate>();
		}

		/// <summary>
        /// Sets login button height to same as password field height.
        /// </summary>
		private void PwdField_OnSizeChanged(object sender, System.EventArgs e)
		{
			if (sender is Frame pwdField && pwdField.Height > 0)
			{
				loginButton.HeightRequest = pwdField.Height;
				// Unsubscribing after the first nonzero height applies the match once; zero-height
				// events are skipped until layout gives a size.
				pwdField.SizeChanged -= PwdField_OnSizeChanged;
			}
		}

		protected override bool OnBackButtonPressed()
		{
			return true;
		}

		public async void UpdateClick(object sender, System.EventArgs args)
		{
			try
			{
				await AppVersionHelper.OpenUpdateLinkAsync();
			}
			catch (System.Exception e)
			{
				// Catching here keeps an exception from escaping this async void handler.
				ReportService.Report(e);
			}
		}
    }
}
