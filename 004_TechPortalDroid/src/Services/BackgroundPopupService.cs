/*
 * Shows alerts and confirmation dialogs by posting the AlertHelper call onto the current
 * activity's UI thread. Xamarin.Forms' DependencyService resolves this class. Exceptions thrown by
 * the posted call are passed to ReportService instead of leaving the UI-thread callback.
 */
using Android.Views;
using Plugin.CurrentActivity;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using System;
using TechPortal.Droid.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.Services.BackgroundPopupService))]
namespace TechPortal.Droid.Services
{
    class BackgroundPopupService : ABackgroundPopupService
    {
        public override void ShowAlert(string title, string message)
        {
            RunOnUiThread(() => { AlertHelper.ShowAlert(title, message, null); });
        }

        public override void ShowDialog(string title, string message, Action action, string accept, string cancel)
        {
            RunOnUiThread(() => { AlertHelper.ShowDialog(title, message, action, accept, cancel); });
        }

        /// <summary>
        /// A null action is ignored. Both catch blocks report the same way, so a WindowManager
        /// bad-token failure is handled like any other exception.
        /// </summary>
        private void RunOnUiThread(Action action)
        {
            if (action == null)
                return;

            CrossCurrentActivity.Current.Activity.RunOnUiThread(() =>
            {
                try
                {
                    action();
                }
                catch (WindowManagerBadTokenException ex)
                {
                    ReportService.Report(ex);
                }
                catch (Exception ex)
                {
                    ReportService.Report(ex);
                }
            });
        }
    }
}
