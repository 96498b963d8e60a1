/*
 * Holds back ANR reports until the main thread has stayed blocked for at least 5000 ms.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using Xamarin.ANRWatchDog;

namespace TechPortal.Droid.Listeners
{
    public class AnrInterceptor : ANRWatchDog.IANRInterceptor
    {
        public long Intercept(long duration)
        {
            // A 2000 ms block gives a delay of 3000, which is logged; 5000 ms or more gives zero
            // or less.
            var delay = 5000L - duration;
            if (delay > 0)
            {
                ReportService.Log($"ANR that is too short ({duration} ms), postponing for {delay} ms", "ANR_TP");
            }
            return delay;
        }
    }
}
