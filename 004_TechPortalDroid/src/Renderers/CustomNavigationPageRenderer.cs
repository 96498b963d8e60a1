/*
 * Replaces the navigation page renderer so the toolbar back arrow goes through custom logic. After
 * the first layout in which the stack is deeper than the root, the toolbar gets an
 * AsyncClickListener. A tap then calls the current page's own back handler if it has one, and
 * otherwise pops the page.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using TelnoTor.Mobile.MelleMex.Pages;
using TechPortal.Droid.Listeners;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;
using AView = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.NavigationPage), typeof(TechPortal.Droid.Renderers.CustomNavigationPageRenderer))]
namespace TechPortal.Droid.Renderers
{
	class CustomNavigationPageRenderer : NavigationPageRenderer
	{
		protected bool IsNotRoot => ((INavigationPageController) Element).StackDepth != 1;

		private Toolbar _toolbar;
		private bool _isNotSet = true;

		#region constructors and destructors

		public CustomNavigationPageRenderer(Context context) : base(context)
		{
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            // The wiring happens only once. It waits for a layout pass where a page has been
            // pushed, since the toolbar is found only after base layout.
            if (_isNotSet && IsNotRoot)
            {
                _toolbar = FindViewById<Toolbar>(Resource.Id.action_bar);

                _toolbar.SetNavigationOnClickListener(new AsyncClickListener(HandleBackClick));
                _isNotSet = false;
            }
        }
		#endregion

		/// <summary>
		/// Because it is run through AsyncClickListener, a second tap while this awaits is ignored,
		/// so two pops cannot happen at once.
		/// </summary>
		private async Task HandleBackClick()
		{
			var navPage = Element; 
			if (navPage.CurrentPage is CustomizedBackButtonPage customizedBackButtonPage)
				await customizedBackButtonPage.CustomBackButtonHandler();
			else
				await navPage.PopAsync();
		}

	}
}
