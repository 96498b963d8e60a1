/*
 * Permission checks built on the AndroidX compat APIs for the current activity. The array checks
 * return false for an empty array, so callers treat "nothing to check" as not granted.
 */
using Android.App;
using Android.Content.PM;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Permission = Android.Content.PM.Permission;

namespace TechPortal.Droid.Helpers
{
    internal static class PermissionsUtil
    {
        private static Activity CurrentActivity => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        /// <summary>
        /// Checks results handed back by a permission request. Every entry must be Granted.
        /// </summary>
        public static bool VerifyPermissions(Permission[] grantResults)
        {
            if (grantResults.Length < 1)
                return false;

            // Verify that each required permission has been granted, otherwise return false.
            foreach (var result in grantResults)
                if (result != Permission.Granted)
                    return false;
            return true;
        }

        /// <summary>
        /// Unlike the overload above, these strings are permission names, and each one's current
        /// state is queried from the system.
        /// </summary>
        public static bool VerifyPermissions(string[] grantResults)
        {
            if (grantResults.Length < 1)
                return false;

            foreach (var permission in grantResults)
            {
                var checkSelfPermission = ContextCompat.CheckSelfPermission(CurrentActivity, permission);

                if (checkSelfPermission != Permission.Granted)
                    return false;
            }

            return true;
        }
        
        /// <summary>
        /// Returns true as soon as any permission needs a rationale. An empty array gives false.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(string[] permissions)
        {
            foreach (var permission in permissions)
            {
                var isRationale = ActivityCompat.ShouldShowRequestPermissionRationale(CurrentActivity, permission);
                if (isRationale)
                    return true;
            }

            return false;
        }
    }
}
