/*
 * The app's single Forms activity. OnCreate boots Xamarin.Forms and the plugins in a fixed order
 * and loads App. It then writes the device phone number into the login screen and, once storage
 * access is granted, starts the screenshot watermark watcher, which then runs only while the
 * window has focus. Permission results go to every plugin and also complete a shared
 * TaskCompletionSource that WaitForPermissionRequestResultAsync awaits. Gallery picks come back
 * through OnActivityResult to IImageService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Content;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Droid;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels;
using Rg.Plugins.Popup;
using Shiny;
using TechPortal.Droid.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using ImageSource = Xamarin.Forms.ImageSource;
using Resource = TechPortal.Droid.Resource;

namespace TelnoTor.Mobile.MelleMex.Droid
{
	[Activity(Theme = "@style/MyLightTheme",
		ConfigurationChanges = ConfigChanges.ScreenSize,
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
	{
		ScreenshotWaterMarkService _waterMarkService;
		private static TaskCompletionSource<object> permissionsRequestTcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);

		/// <summary>
		/// Whenever the app is not in light mode, the requested style is replaced by MyDarkTheme.
		/// </summary>
		public override void SetTheme(int resid)
		{
			if (ThemeService.IsLight == false)
				resid = Resource.Style.MyDarkTheme;

			base.SetTheme(resid);
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// The request code is ignored. Any result whose ClipData or Data string contains
			// either marker text is handed to the image service.
			if ((data?.ClipData != null || data?.Data != null)
				&& (data.ClipData?.ToString().Contains(Texts.ImageSmallLetters) == true
					|| data.Data?.ToString().Contains(Texts.ImageSmallLetters) == true
					|| data.ClipData?.ToString().Contains(Texts.DocumentSmallLetters) == true
					|| data.Data?.ToString().Contains(Texts.DocumentSmallLetters) == true))
			{
				var imageService = DependencyService.Get<IImageService>();
				imageService.HandleMultipleImageSelection(data);
			}
		}

		protected override async void OnCreate(Bundle bundle)
		{
			try
			{
				base.OnCreate(bundle);
				// Forms must be initialised before LoadApplication below creates App.
				global::Xamarin.Forms.Forms.Init(this, bundle);

				App.IsInitalizedFormsContainer = true;

				TabLayoutResource = Resource.Layout.Tabbar;
				ToolbarResource = ThemeService.IsLight ? Resource.Layout.Toolbar : Resource.Layout.ToolbarClasified;

				CrossCurrentActivity.Current.Init(this, bundle);

				AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

				// The handler unsubscribes itself, so one message causes a single Recreate 200 ms
				// later. The recreated activity subscribes again in its own OnCreate.
				MessagingCenter.Subscribe<RecreateAndroidActivityMessage>(this, "RecreateAndroidActivityMessage", async (sender) =>
				{
					MessagingCenter.Unsubscribe<RecreateAndroidActivityMessage>(this, "RecreateAndroidActivityMessage");
					await Task.Delay(200);
					Recreate();
				});

				this.ShinyOnCreate();

				LoadApplication(new App());
				Popup.Init(this);

				ZXing.Net.Mobile.Forms.Android.Platform.Init();
				ZXing.Mobile.MobileBarcodeScanner.Initialize(this.Application);

				Xamarin.Essentials.Platform.Init(this, bundle);

				// The callback stores the number in App.DevicePhone. If the login view model is
				// current, it also sets UserName on the main thread.
				await DevicePhoneHelper.GetDevicePhoneWithPermissionsAsync((Action<string>)(s =>
				{
					App.DevicePhone = s;

					var loginViewModel = App.CurrentViewModel as LoginViewModel;
					if (loginViewModel != null)
						Device.BeginInvokeOnMainThread(() =>
						{
							loginViewModel.UserName = s;
						});
				}));
				// Runs after the phone-number flow, so the storage permission request comes
				// second.
				await EnableWaterMarkServiceWithCheckPermission();
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
				// OnCreate is async void, so the rethrown exception has no caller to catch it and
				// is raised on the main thread's synchronization context.
				throw;
			}
		}

		async Task EnableWaterMarkServiceWithCheckPermission()
		{
			var permisionresult = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
			// A missing Storage entry counts as a denial, so the watcher is created only after
			// storage access is granted.
			if (permisionresult.TryGetValue(Plugin.Permissions.Abstractions.Permission.Storage, out var status))
			{
				if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
					return;
			}
			else
				return;

			_waterMarkService = new ScreenshotWaterMarkService();
			_waterMarkService.StartWatching();
		}

		void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			ReportService.Report(new InvalidProgramException(e.ExceptionObject.ToString()));
		}

		protected override void OnDestroy()
		{
			AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
			base.OnDestroy();
		}

		public override void OnWindowFocusChanged(bool hasFocus)
		{
			base.OnWindowFocusChanged(hasFocus);

			App.WindowIsFocused = hasFocus;

			// The watcher stays null until storage access is granted, hence the null checks.
			if (hasFocus)
				_waterMarkService?.StartWatching();
			else
				_waterMarkService?.StopWatching();
		}

		/// <summary>
		/// Returns after the next permission result or after 300000 ms (five minutes), whichever
		/// comes first. It doesn't say which one happened, and a timeout throws nothing.
		/// </summary>
		public static async Task WaitForPermissionRequestResultAsync()
		{
			await Task.WhenAny(
				 permissionsRequestTcs.Task,
				 Task.Delay(300000)
			 ).ConfigureAwait(false);
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
			ReportService.Log("OnRequestPermissionsResult", requestCode.ToString());
			try
			{
				PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
				ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
				this.ShinyRequestPermissionsResult(requestCode, permissions, grantResults);
				Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
				base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
			}
			finally
			{
				ReportService.Log<string>("setting permissionsRequestTcs", null);
				// TrySetResult fails only if this source had already completed, and that case is
				// tracked instead of thrown. Replacing the source afterwards means waiters that
				// start later wait for the next result.
				if (!permissionsRequestTcs.TrySetResult(requestCode))
					ReportService.Track("failed permissionsRequestTcs", new Dictionary<string, string>() { { "requestCode", requestCode.ToString() } });

				permissionsRequestTcs = new TaskCompletionSource<object>();
			}
		}

		public override void OnBackPressed()
		{
			// Open popups get the back press first, and the base handling is passed in as the
			// fallback.
			Rg.Plugins.Popup.Popup.SendBackPressed(() => base.OnBackPressed());
		}
	}
}
