/*
 * Process-wide startup. OnCreate sets up the current-activity tracker, then the Shiny host with
 * its background job startup. Only when ClientOptions enables it does OnCreate start a watchdog
 * that catches main-thread blocks of 5000 ms and hands them to AnrGuard.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Java.Security;
using Microsoft.Extensions.DependencyInjection;
using Plugin.CurrentActivity;
using TelnoTor.Mobile.MelleMex;
using static TelnoTor.Mobile.MelleMex.Configuration;
using Shiny;
using Xamarin.ANRWatchDog;

namespace TechPortal.Droid
{
	[Application(Debuggable = false)]
	public class MainApplication : Application
	{
		ANRWatchDog anrWatchDog = null;
		public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer) { }

		public override void OnCreate()
		{
			base.OnCreate();

			CrossCurrentActivity.Current.Init(this);

			AndroidShinyHost.Init(this, new TechPortalBackgroundJobStartup(), services => { });

			if (ClientOptions.IsAnrGuardEnabled)
			{
				var anrGuard = new AnrGuard();
				// One AnrGuard serves as both interceptor and listener, and its 5000 ms cutoff
				// matches this watchdog timeout.
				anrWatchDog = new ANRWatchDog(5000);
				anrWatchDog.SetANRListener(anrGuard)
					.SetANRInterceptor(anrGuard)
					.Start();
			}
		}

		public override void OnTerminate()
		{
			base.OnTerminate();
		}

		public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
		{
			CrossCurrentActivity.Current.Activity = activity;
		}

		public void OnActivityDestroyed(Activity activity)
		{
		}

		public void OnActivityPaused(Activity activity)
		{
		}

		public void OnActivityResumed(Activity activity)
		{
			CrossCurrentActivity.Current.Activity = activity;
		}

		public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
		{
		}

		public void OnActivityStarted(Activity activity)
		{
			CrossCurrentActivity.Current.Activity = activity;
		}

		public void OnActivityStopped(Activity activity)
		{
		}

	}
}
