/*
 * Launcher activity shown with the splash theme in portrait. Each time it resumes it starts
 * MainActivity, and because NoHistory is set it does not stay on the back stack once left.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using TelnoTor.Mobile.MelleMex.Droid;

namespace TechPortal.Droid
{
    [Activity(Theme = "@style/Theme.Splash",
        MainLauncher = true,
        NoHistory = true,
        ConfigurationChanges = ConfigChanges.ScreenSize,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        protected override void OnResume()
        {
            base.OnResume();
            var mainIntent = new Intent(this, typeof(MainActivity));
            StartActivity(mainIntent);
        }
    }
}
