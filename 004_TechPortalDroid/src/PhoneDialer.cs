/*
 * Places phone calls through Android intents. Dial returns false when there is no current
 * activity, or when IsIntentAvailable finds neither a handler nor a phone radio. Otherwise it
 * starts the call and returns true.
 */
using Android.Content;
using Android.Telephony;
using TelnoTor.Mobile.MelleMex.Models.Interfaces;
using System.Linq;
using Net = Android.Net;
using System;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.PhoneDialer))]
namespace TechPortal.Droid
{
	public class PhoneDialer : IDialer
	{
		public bool Dial(string number)
		{
			var activity = CrossCurrentActivity.Current.Activity;
			if (activity == null)
				return false;

			// ActionCall dials at once instead of opening the dialer, and it requires the
			// CALL_PHONE permission.
			var intent = new Intent(Intent.ActionCall);

			intent.SetData(Net.Uri.Parse("tel:" + number));
			if (IsIntentAvailable(activity, intent))
			{
				activity.StartActivity(intent);
				return true;
			}

			return false;
		}

		public static bool IsIntentAvailable(Context context, Intent intent)
		{
			var packageManager = context.PackageManager;

			var list = packageManager.QueryIntentServices(intent, 0)
				.Union(packageManager.QueryIntentActivities(intent, 0));

			if (list.Any())
				return true;

			// check if the device can do phone calls.
			return (TelephonyManager.FromContext(context).PhoneType != PhoneType.None);
		}
	}
}
