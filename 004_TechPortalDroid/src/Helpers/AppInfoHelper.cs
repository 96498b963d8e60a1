/*
 * Reads the running app's version code and version name from the PackageManager. Each time a
 * property is read, the package info is fetched again; nothing is cached.
 */
using Android.App;
using Android.Content.PM;

namespace TechPortal.Droid.Helpers
{
    class AppInfoHelper
    {
        public static int VersionNo
        {
            get
            {
                return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0)
                    .VersionCode;
            }
        }

        public static string FullVersion
        {
            get
            {
                return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0)
                    .VersionName;
            }
        }
    }
}
