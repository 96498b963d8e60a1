/*
 * Shows a preview of a job document attached to an email record and posts that email when the user
 * sends it. The constructor resolves the post service and keeps the job and email. The view reads
 * the PDF flag, path and title. The send command posts the email without waiting for the result,
 * then pops the preview, receipt and upload pages off the navigation stack.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Pages.Job;
using TelnoTor.Mobile.MelleMex.Pages.Print;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
    internal class ImagePreviewViewModel : BaseViewModel
    {
        private readonly IPostDataServiceClient _postDataService;

        private EmailForJobDocLocal _email;
        private ICommand _sendEmailCommand;

        public ImagePreviewViewModel(TechJobModel job, EmailForJobDocLocal email)
        {
            _postDataService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
            techJob = job;
            _email = email;
        }

        /// <summary>
        /// Compares the stored extension text with the enum name of FileFormat.PDF, so the match is
        /// case-sensitive; a null email gives false.
        /// </summary>
        public bool IsShowPdfView => _email?.ImageExt == FileFormat.PDF.ToString();

        public string ImagePath => _email.ImagePath;

        public string Title => Texts.SendPackingSlips;

        /// <summary>
        /// The throttled command is built on first read and cached in the field, so every later
        /// read returns the same instance.
        /// </summary>
        public ICommand SendEmailCommand => _sendEmailCommand ?? (_sendEmailCommand = GetThrottledCommand(SendEmailAsync));

        private async void SendEmailAsync()
        {
            if (IsBusy)
            {
                return;
            }

            try
            {
                // Not awaited: the post runs in the background and reports by toast and
                // notification on failure as well as success.
                _postDataService.PostObjectTask(_email,
                    PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification,
                    notifyOnlyOnSuccess: false);

                var stackSize = App.CurrentPage.Navigation.NavigationStack.Count();
                // Runs once more than the stack count and reads App.CurrentPage afresh on each
                // pass; only pages of the three listed types are popped, without animation, and
                // any other page is left in place.
                for (var i = stackSize; i >= 0; i--)
                {
                    var prevPage = App.CurrentPage;

                    if (prevPage is ImagePreviewPage || prevPage is SendReceiptPage ||
                        prevPage is UploadJobDocPage)
                    {
                        await prevPage.Navigation.PopAsync(false);
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions are reported and not rethrown, because an async void method has no
                // caller to catch them.
                ReportService.Report(exception);
            }
        }
    }
}
