/*
 * Handles each ANR the watchdog reports by logging its description under the ANR_TP tag, then
 * passing the error to ReportService.Report.
 */
using Android.OS;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using Xamarin.ANRWatchDog;

namespace TechPortal.Droid.Listeners
{
    public class AnrListener : ANRWatchDog.IANRListener
    {
        public void OnAppNotResponding(ANRError error)
        {
            var savedError = error;
            // A null description is logged as an empty string.
            ReportService.Log(error.GetDescription() ?? "", "ANR_TP");

            ReportService.Report(savedError, null);
        }
    }
}
