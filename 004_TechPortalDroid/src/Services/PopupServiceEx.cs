/*
 * Shows a native alert dialog and returns a task completed with the user's choice: true for the
 * positive button, false for the negative one, and null on cancel. The overloads fill in the
 * default title and Yes/No labels, then all call the four-argument ShowDialog. That method hands a
 * NullableAlertArguments to OnAlertRequested and returns its Result task.
 */
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.Services.PopupServiceEx))]
namespace TechPortal.Droid.Services
{
    class PopupServiceEx : IPopupServiceEx
    {
        public Task<bool?> ShowDialog(string title, string message, string positive, string negative)
        {
            var arguments = new NullableAlertArguments(title, message, positive, negative);
            OnAlertRequested(arguments);
            // The task completes only when a button or cancel handler calls SetResult on these
            // arguments.
            return arguments.Result.Task;
        }

        public Task<bool?> ShowDialog(string message, string positive, string negative)
        {
            return ShowDialog(NotificationMessages.DefaultPopupTitle, message, positive, negative);
        }

        public Task<bool?> ShowDialogYesNo(string title, string message)
        {
            return ShowDialog(title, message, "Yes", "No");
        }

        public Task<bool?> ShowDialogYesNo(string message)
        {
            return ShowDialog(NotificationMessages.DefaultPopupTitle, message, "Yes", "No");
        }

        void OnAlertRequested(NullableAlertArguments arguments)
        {
            ReportService.ReportIfMultiPopupIssue(JsonConvert.SerializeObject(arguments));

            var alert = new AlertDialog.Builder(CrossCurrentActivity.Current.Activity).Create();
            alert.SetTitle(arguments.Title);
            alert.SetMessage(arguments.Message);

            // With a null Accept label no positive button is added, leaving negative or cancel to
            // complete the task.
            if (arguments.Accept != null)
            {
                alert.SetButton((int)DialogButtonType.Positive, arguments.Accept, (o, args) => { arguments.SetResult(true); });
            }

            alert.SetButton((int)DialogButtonType.Negative, arguments.Cancel, (o, args) => { arguments.SetResult(false); });
            alert.CancelEvent += (o, args) => { arguments.SetResult(null); };
            alert.Show();
        }
    }
}
