/*
 * Shows alerts, confirmation dialogs, action sheets, toasts and Rg.Plugins popup pages for view
 * models, hosting the Xamarin.Forms dialogs on App.CurrentPage. UI calls are marshalled to the
 * main thread, and the short overloads only fill in the default title and button labels from the
 * resources. Alerts and dialogs report exceptions instead of throwing them. Popup pages are pushed
 * with animation and can later be closed all at once or by title.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using xForms = Xamarin.Forms;

using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Pages.Modal;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helper;
using TechPortal.Common.Helpers;
using Xamarin.Essentials;
using System.Collections.Generic;


namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public static class PopupService
    {
        /// <summary>
        /// Read on each call, so dialogs open on whichever page is current at that moment.
        /// </summary>
        private static Page CurrentPage { get => App.CurrentPage; }

        public static async Task ShowAlert(string title, string message, string buttonTitle)
        {
            try
            {
                // The alert is queued, not awaited, so the returned task completes once it is
                // scheduled rather than when it is dismissed; this catch only sees errors thrown
                // while queuing.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(title, message, buttonTitle);
                });
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }


        public static async Task ShowAlert(string title, string message)
        {
            await ShowAlert(title, message, Texts.ButtonOK);
        }

        public static async Task ShowAlert(string message)
        {
            await ShowAlert(NotificationMessages.DefaultPopupTitle, message);
        }

        public static async Task ShowErrorAlert()
        {
            await ShowErrorAlert(NotificationMessages.DefaultPopupErrorMessage);
        }

        public static async Task ShowErrorAlert(string message)
        {
            await ShowAlert(NotificationMessages.DefaultPopupErrorTitle, message);
        }

        public static async Task<bool> ShowDialog(string title, string message, string accept, string cancel)
        {
            try
            {
                // Returns true for accept and false for cancel.
                return await DisplayAlert(title, message, accept, cancel);
            }
            catch (Exception ex)
            {
                // A failure reads as false, the same as the user choosing cancel.
                ReportService.Report(ex);
                return false;
            }
        }

        public static async Task<bool> ShowDialog(string message, string accept, string cancel)
        {
            return await ShowDialog(NotificationMessages.DefaultPopupTitle, message, accept, cancel);
        }

        public static async Task<bool> ShowDialog(string title, string message)
        {
            return await ShowDialog(title, message, Texts.ButtonOK, Texts.ButtonCancel);
        }

        public static async Task<bool> ShowDialog(string message)
        {
            return await ShowDialog(NotificationMessages.DefaultPopupTitle, message);
        }

        public static async Task<bool> ShowDialogYesNo(string message)
        {
            return await ShowDialogYesNo(NotificationMessages.DefaultPopupTitle, message);
        }

        public static async Task<bool> ShowDialogYesNo(string title, string message)
        {
            return await ShowDialog(title, message, Texts.ButtonYes, Texts.ButtonNo);
        }

        public static async Task<string> DisplayActionSheet(string title, string cancel, string destruction, List<ActionItem> buttons)
        {
            // Resolves to the text of the tapped button, which is what Xamarin.Forms
            // DisplayActionSheet returns.
            return await InvokeOnMainThreadAsync(
                    async () => await CurrentPage.DisplayActionSheet(title, cancel, destruction, buttons.GetStringArray()))
                ;
        }

        public static async Task<string> DisplayActionSheet(string title, List<string> buttons)
        {
            return await InvokeOnMainThreadAsync(
                    async () => await CurrentPage.DisplayActionSheet(title, Texts.ButtonCancel, null, buttons.ToArray()))
                ;
        }

        public static async Task<string> DisplayActionSheet(string title, string cancel, List<ActionItem> buttons)
        {
            return await DisplayActionSheet(title, cancel, null, buttons);
        }

        public static async Task<string> DisplayActionSheet(string title, List<ActionItem> buttons)
        {
            return await DisplayActionSheet(title, Texts.ButtonCancel, null, buttons);
        }

        public static Task ShowProgressDialog(string title, string text)
        {
            // The cast selects the non-generic InvokeOnMainThreadAsync overload; the returned task
            // completes once the page is pushed.
            return InvokeOnMainThreadAsync((Func<Task>)
                (() =>
                    PopupNavigation.Instance.PushAsync(new PopUpPage(title, text), true)));
        }

        public static void ShowToast(string title)
        {
            // The push is not awaited.
            InvokeOnMainThread(
                () => PopupNavigation.Instance.PushAsync(new ToastPage(title), true)
            );
        }

        public static void HidePopupPages()
        {
            InvokeOnMainThread((Action)
                (() =>
                {
                    // PopAllAsync is started only when the stack has pages, and it is not awaited.
                    if (PopupNavigation.Instance.PopupStack.Any())
                        PopupNavigation.Instance.PopAllAsync(true);
                }));
        }

        public static async Task HidePopupPagesAsync(string title, params string[] additionalPopupTitles)
        {
            await InvokeOnMainThreadAsync(async () =>
               {
                   // Matches only pages that implement IPopupWithTitle and whose title equals
                   // title or appears in additionalPopupTitles. The query is lazy over the live
                   // stack, so it is copied into lists before any page is removed.
                   var popupsToClose = PopupNavigation.Instance?.PopupStack?.Where(
                           p => p is IPopupWithTitle popupWithTitle
                                && (popupWithTitle.PopupTitle == title
                                    || additionalPopupTitles?.Contains(popupWithTitle.PopupTitle) == true));
                   if (popupsToClose?.Any() != true)
                       return;

                   var pages = popupsToClose.ToList();
                   var notClosed = popupsToClose.ToList();

                   foreach (var popup in notClosed)
                   {
                       // Only the last remaining page is removed with animation: with three
                       // matches, the first two close instantly and the third animates.
                       await PopupNavigation.Instance.RemovePageAsync(popup, pages.Count() == 1)
                           .ConfigureAwait(true);
                       pages.Remove(popup);
                   }
               });
        }

        public static async Task ShowEntry(string title, string entryPlaceholder, string submitButton, string cancelButton, Action<bool, string> returnAction)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                await PopupNavigation.Instance.PushAsync(new EntryPopUpPage(title, entryPlaceholder, submitButton, cancelButton, returnAction), true);
            });
        }

        public static Task ShowPopupWithHtmlAsync(string title, string html, int heightPercent, string submitButton)
        {
            return InvokeOnMainThreadAsync(() =>
                PopupNavigation.Instance.PushAsync(new RichTextPopUpPage(title, html, heightPercent, submitButton), true));
        }

        public static async Task ShowPlainPopupAsync(string title, string plainText, string submitButton = null, int heightPercent = 15)
        {
            // A null button label becomes OK.
            submitButton ??= Texts.ButtonOK;

            // Wraps the text in a styled div; the braces are doubled because of string
            // interpolation. The text is inserted as is, so any markup in it is rendered.
            plainText = $"<style>div {{font-size: 1.1em; text-align: justify; padding: 2%;}}</style><div>{plainText}</div>";

            await InvokeOnMainThreadAsync(async () =>
            {
                await PopupNavigation.Instance.PushAsync(new RichTextPopUpPage(title, HtmlHelper.WrapStringWithHtmlTags(plainText), heightPercent, submitButton), true)
                    .ConfigureAwait(true);
            });
        }

        private static async Task<bool> DisplayAlert(string title, string message, string accept, string cancel = null)
        {
            return await InvokeOnMainThreadAsync(async () =>
            {
                // Passes a summary of the dialog, joined with " | ", to the reporting service.
                ReportService.ReportIfMultiPopupIssue(title + " | " + message + " | " + accept + " | " + cancel);

                // With no cancel label, a single-button alert is shown and the result is always
                // true.
                if (cancel is null)
                {
                    await CurrentPage.DisplayAlert(title, message, accept);
                    return true;
                }
                return await CurrentPage.DisplayAlert(title, message, accept, cancel);
            });
        }

        private static Task InvokeOnMainThreadAsync(
            Func<Task> funcTask)
        {
            // Main-thread dispatch goes through App.EssentialsService here, while ShowAlert uses
            // Device.BeginInvokeOnMainThread instead.
            return App.EssentialsService.InvokeOnMainThreadAsync(funcTask);
        }

        private static Task<T> InvokeOnMainThreadAsync<T>(
            Func<Task<T>> funcTask)
        {
            return App.EssentialsService.InvokeOnMainThreadAsync(funcTask);
        }

        private static void InvokeOnMainThread(
            Action action)
        {
            App.EssentialsService.InvokeOnMainThread(action);
        }
    }
}
