/*
 * Opens a URI in whatever app handles the view action, and reports whether such an app was found.
 */
using Android.App;
using Android.Content;
using Android.Net;

namespace TechPortal.Droid.Helpers
{
    static class UriHelper
    {
        /// <summary>
        /// Open uri with native android application
        /// </summary>
        /// <param name="uri">Uri</param>
        /// <returns>True if SUCCESS, False otherwise</returns>
        public static bool OpenUri(string uri)
        {
            var parsedUri = Android.Net.Uri.Parse(uri);
            var webIntent = new Intent(Intent.ActionView, parsedUri);
            // NewTask is required because the activity is started from the application context,
            // not from an activity.
            webIntent.SetFlags(ActivityFlags.NewTask);
            // Returns false instead of starting the intent when no app can handle the URI.
            if (webIntent.ResolveActivity(Android.App.Application.Context.PackageManager) != null)
            {
                Android.App.Application.Context.StartActivity(webIntent);
                return true;
            }

            return false;
        }
    }
}
