/*
 * Supplies convenience overloads for alerts and confirmation dialogs that fill in the default
 * popup title from NotificationMessages and OK/Cancel or Yes/No button labels from Texts, then
 * forward everything to two abstract methods. A platform subclass implements only the two-argument
 * ShowAlert and the five-argument ShowDialog; the action is passed through unchanged, so when it
 * runs is decided there.
 */
using System;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public abstract class ABackgroundPopupService
    {
        public void ShowAlert(string message)
        {
            ShowAlert(NotificationMessages.DefaultPopupTitle, message);
        }

        public void ShowDialog(string message, Action action, string accept, string cancel)
        {
            ShowDialog(NotificationMessages.DefaultPopupTitle, message, action, accept, cancel);
        }

        public void ShowDialog(string title, string message, Action action)
        {
            ShowDialog(title, message, action, Texts.ButtonOK, Texts.ButtonCancel);
        }

        public void ShowDialog(string message, Action action)
        {
            ShowDialog(NotificationMessages.DefaultPopupTitle, message, action, Texts.ButtonOK, Texts.ButtonCancel);
        }

        public void ShowDialogYesNo(string title, string message, Action action)
        {
            ShowDialog(title, message, action, Texts.ButtonYes, Texts.ButtonNo);
        }

        public void ShowDialogYesNo(string message, Action action)
        {
            ShowDialog(NotificationMessages.DefaultPopupTitle, message, action, Texts.ButtonYes, Texts.ButtonNo);
        }

        /// <summary>
        /// Every one-argument ShowAlert call ends here with the default title.
        /// </summary>
        public abstract void ShowAlert(string title, string message);

        /// <summary>
        /// All ShowDialog and ShowDialogYesNo overloads end here; accept and cancel arrive as the
        /// button labels.
        /// </summary>
        public abstract void ShowDialog(string title, string message, Action action, string accept, string cancel);
    }
}
