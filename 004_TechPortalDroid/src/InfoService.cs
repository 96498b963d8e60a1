/*
 * Reports facts about the device and the app to shared cross-platform code, and finds the device's
 * phone number. Screen, OS and version values are read fresh on each access from the current
 * activity, the display metrics, Build.VERSION or an app-info helper; nothing is cached except the
 * phone number. The phone lookup checks permissions, asks for them if missing, and waits for the
 * main activity's permission result before checking again. It trims the number to ten digits and
 * keeps it in a static field. Two checks tell whether a print-service package is installed and
 * whether it is enabled.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Print;
using Android.Provider;
using Android.Telephony;
using Java.IO;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Droid;
using ZXing;
using File = Java.IO.File;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.InfoService))]
namespace TechPortal.Droid
{
    public class InfoService : IInfoService
    {
        /// <summary>
        /// Cache shared by every instance; once it holds a non-blank value, later lookups return it
        /// without checking permissions.
        /// </summary>
        private static string _devicePhoneParsed;
        Activity CurrentActivity
        {
            get
            {
                return Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            }
        }

		public string DeviceTypeOS
		{
			get 
            {
				// Returns the Settings.Secure Android ID, not an OS name.
				return Settings.Secure.GetString(CurrentActivity.ContentResolver,
					Settings.Secure.AndroidId);
			}
		}

        public string PackageName
        {
            get
            {
                return CurrentActivity.PackageName;
            }
        }

        public string AppFullVersion
        {
            get
            {
                return TechPortal.Droid.Helpers.AppInfoHelper.FullVersion;
            }
        }

        public int AppVersionCode
        {
            get
            {
                return TechPortal.Droid.Helpers.AppInfoHelper.VersionNo;
            }
        }

        public string AppFCode
        {
            get
            {
                return TechPortal.Droid.Helpers.AppInfoHelper.VersionNo.ToString();
            }
        }

        public float DeviceScreenDensity
        {
            get
            {
                return CurrentActivity.Resources.DisplayMetrics.Density;
            }
        }

        public double DeviceScreenWidth
        {
            get
            {
                // Pixels divided by density give density-independent units, e.g. 1080 px at
                // density 2.625 gives about 411.4.
                return DeviceScreenPxWidth / CurrentActivity.Resources.DisplayMetrics.Density;
            }
        }

        public double DeviceScreenHeight
        {
            get
            {
                return DeviceScreenPxHeight / CurrentActivity.Resources.DisplayMetrics.Density;
            }
        }

        /// <summary>
        /// The system's status_bar_height dimension in density-independent units; 0 when the system
        /// has none.
        /// </summary>
        public double DeviceStatusBarHeight
        {
            get
            {
                var resources = CurrentActivity.Resources;
                var resourceId = resources.GetIdentifier("status_bar_height", "dimen", "android");
                // A zero id means the resource was not found, so 0 is returned. Otherwise, e.g. 63
                // px at density 2.625 gives 24.
                return resourceId > 0 ? resources.GetDimensionPixelSize(resourceId) / resources.DisplayMetrics.Density : 0;
            }
        }

        public double DeviceScreenPxWidth
        {
            get
            {
                return CurrentActivity.Resources.DisplayMetrics.WidthPixels;
            }
        }

        public double DeviceScreenPxHeight
        {
            get
            {
                return CurrentActivity.Resources.DisplayMetrics.HeightPixels;
            }
        }

        public string OsVersion
        {
            get
            {
                return Build.VERSION.Release;
            }
        }

        public string OsSdk
        {
            get
            {
                return Build.VERSION.Sdk;
            }
        }

        public async Task<string> GetDevicePhoneWithPermissionsAsync()
        {
            if (!string.IsNullOrWhiteSpace(_devicePhoneParsed))
            {
                return _devicePhoneParsed;
            }

            // API level 30 is where the phone-number permission alone is enough.
            bool isAndroid11OrLater = (int)Build.VERSION.SdkInt >= 30; //android 11 or later
            string[] requiredPermissions = isAndroid11OrLater 
                ? new[] { Android.Manifest.Permission.ReadPhoneNumbers, Android.Manifest.Permission.CallPhone } 
                : new[] { Android.Manifest.Permission.ReadPhoneState, Android.Manifest.Permission.CallPhone } ;

            try
            {
                // If permission is missing, request code 100 is raised and the task waits on
                // MainActivity's result signal. The second check then sees whether the user
                // granted it.
                if (!hasPhonePermissions(isAndroid11OrLater))
                {
                    CurrentActivity.RequestPermissions(requiredPermissions, 100);
                    await MainActivity.WaitForPermissionRequestResultAsync().ConfigureAwait(false);
                }
                if (hasPhonePermissions(isAndroid11OrLater))
                {
                    // Line1Number may be null and becomes empty. An empty result is still stored,
                    // but the blank check above makes the next call look it up again.
                    return _devicePhoneParsed =
                        Parse10DigitPhoneNumber(ReportService.Log(((TelephonyManager)CurrentActivity.GetSystemService(Context.TelephonyService)).Line1Number, "raw phone num") ?? string.Empty);
                }
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
            
            // Reached when permission stays denied or the lookup throws.
            return ReportService.Log(string.Empty, "returning empty phone");
        }

        internal static string Parse10DigitPhoneNumber(string phone)
        {
            // Keeps the last ten characters, e.g. "+15551234567" (12 chars) gives Substring(2, 10)
            // = "5551234567". Ten characters or fewer are returned unchanged.
            if(phone.Length <= 10)
            {
                return phone;
            }
           return phone.Substring(phone.Length - 10, 10);
        }

        /// <summary>
        /// Only the read permissions count here; CallPhone is requested with them but not checked.
        /// Before API 30, ReadPhoneState is enough, or ReadPhoneNumbers on API 26 or later.
        /// </summary>
        private static bool hasPhonePermissions(bool isAndroid11OrLater)
        {
            var ctx = Android.App.Application.Context;
            if (isAndroid11OrLater)
            {
                return ctx.CheckCallingOrSelfPermission(Android.Manifest.Permission.ReadPhoneNumbers)
                               == Permission.Granted;
            }
            bool readPhoneNumbers = ctx.CheckCallingOrSelfPermission(Android.Manifest.Permission.ReadPhoneState)
                                    == Permission.Granted;
            bool readBasicPhoneState = (int) Build.VERSION.SdkInt >= 26 && ctx.CheckCallingOrSelfPermission(Android.Manifest.Permission.ReadPhoneNumbers)
                                    == Permission.Granted;
            return readPhoneNumbers || readBasicPhoneState;
        }

        public bool IsPrintingServiceInstalled(string serviceName = "com.hp.android.printservice")
        {
            PackageInfo p;
            try
            {
                // A package that is not installed throws NameNotFoundException rather than
                // returning null. That case is reported and gives false.
                p = CurrentActivity.PackageManager.GetPackageInfo(serviceName, PackageInfoFlags.Services);
                return p != null;
            }
            catch (PackageManager.NameNotFoundException ex)
            {
                ReportService.Report(ex);
                return false;
            }
        }

        public bool IsPrintingServiceEnabled(string serviceName = "com.hp.android.printservice")
        {
            // The secure setting holds the enabled services as one string, matched here by
            // substring. If the setting is null, the method returns true.
            return Settings.Secure.GetString(CurrentActivity.ContentResolver, "enabled_print_services")?.Contains(serviceName) ?? true;
        }
    }
}
