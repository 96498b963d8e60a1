/*
 * Emails the app's local database file, with the text typed into the single editor, to the support
 * addresses. It is the save action of the editor page and goes back only after the email is handed
 * off.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    class SendLocalDataViewModel : SingleEditorViewModel
    {
        public SendLocalDataViewModel() : base()
        {
        }

        public SendLocalDataViewModel(string text)
        {
            // Fills the editor with text before the user edits it.
            Text = text;
        }

        public override string PageTitle
        {
            get
            {
                return Texts.SendDebugDataTitle;
            }
        }

        protected override async Task SaveAsync()
        {
            try
            {
                IsBusy = true;

                var emailService = DependencyService.Get<IEmailService>();
                // Readies the database file at its full path as an attachment for the email
                // service.
                var temporaryAttachment = emailService.PreparePrivateFileToSend(FileHelper.GetFullDatabasePath());

                string attachmentMimeType = null;
                // Only iOS and Android get a MIME type. Any other platform passes null.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS: attachmentMimeType = "application/x-sqlite3"; break;
                    case Device.Android: attachmentMimeType = "application/octet-stream"; break;
                }

                // The subject joins the platform name, a fixed text and the employee number. The
                // body is the editor text, a new line and a note that the database is attached.
                emailService.SendWithAttachment(temporaryAttachment,
                                                attachmentMimeType,
                                                $"{Device.RuntimePlatform} {Texts.EmailDataToSupportDataFromEmpNo}{empNo}",
                                                Text + System.Environment.NewLine + Texts.EmailDataToSupportDatabaseFileAttached,
                                                Configuration.SupportEmailAddresses);

                // Reached only when sending does not throw, so the page stays open after either
                // caught exception.
                await BackAsync();
            }
            catch (CantSendIosMailException)
            {
                // User was informed within Send process. No need to do anything 
                // here.
            }
            catch (Exception x)
            {
                // Other errors are reported, and the finally block clears IsBusy.
                ReportService.Report(x);
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
