/*
 * Lets ANRWatchDog ignore short stalls. Intercept returns 5000 minus the blocked time, so a 2000
 * ms block is logged and postponed by 3000 ms, and longer blocks are reported.
 */
using Xamarin.ANRWatchDog;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

namespace TechPortal.Droid
{
	public class AnrGuard : ANRWatchDog.IANRInterceptor, ANRWatchDog.IANRListener
	{
		public long Intercept(long duration)
		{
			long ret = 5000L - duration;
			if (ret > 0)
			{
				ReportService.Log<string>($"Intercepted ANR that is too short ({duration} ms), postponing for {ret} ms", null);
			}

			return ret;
		}

		public void OnAppNotResponding(ANRError error)
		{
			ReportService.Report(error);
		}
	}
}
