using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Plugin.CurrentActivity;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using System;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.DeviceNotification))]
namespace TechPortal.Droid
{
	public class DeviceNotification : IDeviceNotification
	{
		/// <summary>
		/// Each notification gets a new id so it does not replace the previous one. The counter
		/// belongs to this instance only.
		/// </summary>
		int NOTIFY_ID = 1;
		// The app's own channel: Android reserves "miscellaneous" (its default channel) and refuses to create it.
		const string CHANNEL_ID = "techportal";
		Activity CurrentActivity => CrossCurrentActivity.Current.Activity;

		public void SendNotification(string title, string message)
		{
			try
			{
				// The builder uses the app's channel, created below.
				var builder = new NotificationCompat.Builder(CurrentActivity, CHANNEL_ID)
					.SetAutoCancel(true) // dismiss the notification from the notification area when the user clicks on it
					.SetContentTitle(title) // set the title for notification
					.SetDefaults((int)NotificationDefaults.Sound) //to set default notification options that will be used
					.SetSmallIcon(Resource.Mipmap.Icon_notification);
				// Messages over 50 characters are shown expanded. The collapsed summary is the
				// first 49 characters plus "...", so an 80-character message shows 52 characters
				// collapsed.
				if (message.Length > 50)
				{
					NotificationCompat.BigTextStyle bigTextStyle = new NotificationCompat.BigTextStyle();
					bigTextStyle.BigText(message);
					bigTextStyle.SetSummaryText(message.Substring(0, 49) + "...");
					builder.SetContentText(message.Substring(0, 49) + "...");
					builder.SetStyle(bigTextStyle);
				}
				else
				{
					builder.SetContentText(message);
				}

				var notification = builder.Build();

				var notificationManager = CurrentActivity.GetSystemService(Context.NotificationService) as NotificationManager;
				// Android 8+ drops a notification whose channel does not exist; creating it again changes nothing.
				if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
					notificationManager.CreateNotificationChannel(new NotificationChannel(CHANNEL_ID, "TechPortal", NotificationImportance.Default));
				notificationManager.Notify(NOTIFY_ID, notification);

				NOTIFY_ID++;
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
			}
		}

		public void SendNotification(string message)
		{
			SendNotification(NotificationMessages.DefaultPopupTitle, message);
		}
	}
}
