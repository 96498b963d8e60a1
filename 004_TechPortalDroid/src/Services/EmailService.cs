using System;
using System.IO;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.Core.Content;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using Uri = Android.Net.Uri;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.Services.EmailService))]
namespace TechPortal.Droid.Services
{
    class EmailService : IEmailService
    {
        /// <summary>
        /// Copies the local database file at filePath to the external storage root. Returns null when
        /// storage is not writable; once the target path is set, that path is returned even if the copy fails.
        /// </summary>
        public string PreparePrivateFileToSend(string filePath)
        {
            string path = null;
            try
            {
                var directory = Android.OS.Environment.ExternalStorageDirectory;
                if (directory.CanWrite())
                {
                    path = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, System.IO.Path.GetFileName(filePath));

                    // A previous copy is deleted first so the file is written fresh.
                    if (System.IO.File.Exists(path))
                        System.IO.File.Delete(path);

                    var localStream = new FileStream(filePath, FileMode.Open);
                    FileAccessHelper.CopyFile(path, localStream);
                }
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }

            return path;
        }

        public void Send(string subject, string text, string[] recipients)
        {
            SendWithAttachment(null, null, subject, text, recipients);
        }

        public void SendWithAttachment(string filePath, string fileMimeType, string subject, string text, string[] recipients)
        {
            var email = new Intent(Intent.ActionSendto);

            // Without a file, the intent has no type and no stream; only the mailto data is set.
            if (!string.IsNullOrEmpty(filePath))
            {
                email.SetType(fileMimeType);
                // Android 7+ refuses file:// addresses: the file goes out through the app's file provider
                // (AndroidManifest.xml), and the clip data carries the read grant to the chosen app.
                var activity = CrossCurrentActivity.Current.Activity;
                var fileUri = FileProvider.GetUriForFile(activity, activity.PackageName + ".shareprovider", new Java.IO.File(filePath));
                email.PutExtra(Intent.ExtraStream, fileUri);
                email.ClipData = ClipData.NewRawUri("", fileUri);
                email.AddFlags(ActivityFlags.GrantReadUriPermission);
            }

            // ActionSendto with mailto data limits the handlers to e-mail apps.
            email.SetData(Uri.Parse("mailto:"));
            email.PutExtra(Intent.ExtraSubject, subject);
            email.PutExtra(Intent.ExtraText, text);
            email.PutExtra(Intent.ExtraEmail, recipients);

            // The chooser asks the user to pick the app each time.
            CrossCurrentActivity.Current.Activity.StartActivity(Intent.CreateChooser(email, "Select Destination"));
        }
    }
}
