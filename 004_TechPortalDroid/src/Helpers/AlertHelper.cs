/*
 * Shows native Android popups on the current activity. Every overload ends in ShowPopup. Alert
 * forms show a single positive button. Dialog forms add a negative button that only closes the
 * popup. The given action runs only when the positive button is tapped.
 */
using System;
using Android.App;
using Android.Content;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TechPortal.Droid.Helpers
{
    internal static class AlertHelper
    {
        public static void ShowAlert(string title, string message, Action action)
        {
            ShowPopup(title, message, action, false);
        }

        public static void ShowAlert(string message, Action action)
        {
            ShowAlert(null, message, action);
        }

        public static void ShowAlert(string message)
        {
            // Passes an empty action, so the OK button only dismisses the popup.
            ShowAlert(message, () => { });
        }

        public static void ShowDialog(string title, string message, Action action, string accept, string cancel)
        {
            ShowPopup(title, message, action, true, accept, cancel);
        }

        public static void ShowDialog(string title, string message, Action action)
        {
            ShowPopup(title, message, action, true);
        }

        public static void ShowDialog(string message, Action action)
        {
            ShowDialog(null, message, action);
        }

        public static void ShowDialogYesNo(string title, string message, Action action)
        {
            ShowPopup(title, message, action, true, "Yes", "No");
        }

        public static void ShowDialogYesNo(string message, Action action)
        {
            ShowDialogYesNo(null, message, action);
        }

        /// <summary>
        /// A null title falls back to DefaultPopupTitle. The accept label is used only for dialogs,
        /// and otherwise the button reads "OK". For example, ShowDialogYesNo gives "Yes" and "No",
        /// while ShowDialog(title, message, action) gives "OK" and "Cancel". The builder needs the
        /// current activity from CrossCurrentActivity, not the application context.
        /// </summary>
        private static void ShowPopup(string title, string message, Action action, bool dialog, string accept = null, string cancel = null)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity)
                .SetTitle(title ?? NotificationMessages.DefaultPopupTitle)
                .SetMessage(message)
                .SetPositiveButton((dialog && accept != null) ? accept : "OK", (s, e) =>
                {
                    action?.Invoke();
                });

            if (dialog)
            {
                builder = builder.SetNegativeButton(cancel ?? "Cancel", (s, e) => { });
            }

            builder.Create().Show();
        }
    }
}
