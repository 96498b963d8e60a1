/*
 * Reports whether the soft keyboard is shown by asking the system input method manager whether it
 * is accepting text; a missing manager gives false.
 */
using Android.App;
using Android.Views.InputMethods;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.Services.KeyboardService))]
namespace TechPortal.Droid.Services
{
	public class KeyboardService : IKeyboardService
	{
		public bool IsKeyboardShown()
		{
			var inputMethodManager = (InputMethodManager)Application.Context.GetSystemService(Android.Content.Context.InputMethodService);
			return inputMethodManager?.IsAcceptingText ?? false;
		}
	}
}
