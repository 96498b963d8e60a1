/*
 * Handles file, intent and print work on the platform for shared code, always through the current
 * activity. SaveBytes builds one fixed APK file in a TechPortal folder under public Downloads, a
 * chunk at a time. StartIntent opens either a URL or a named intent action. Print sends a file to
 * the system print manager at A5 size.
 */
using System;
using Android.App;
using Android.OS;
using Android.Print;
using Android.Content;
using Android.Views;
using Java.IO;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TechPortal.Droid.Helpers;
using File = Java.IO.File;
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.SystemServiceDroid))]
namespace TechPortal.Droid
{
    public class SystemServiceDroid : ISystemService
    {
        Activity CurrentActivity
        {
            get
            {
                return Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            }
        }

        public string SaveBytes(byte[] bytes, bool deleteExisting, int bytesToWrite)
        {
            try
            {
                // Mkdirs has no effect if the folder already exists, so repeated calls are fine.
                var dir = new File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).ToString() + "/TechPortal");
                dir.Mkdirs();

                // The file name is the same on every call, so each new download overwrites or
                // extends the same file.
                var tempFilePath = Path.Combine(dir.AbsolutePath, "TechPortal.apk");
                var fileExists = System.IO.File.Exists(tempFilePath);

                // fileExists was read before the delete, so the open below still uses Append.
                // Append creates a missing file, so after a delete the first chunk starts an empty
                // file.
                if (deleteExisting && fileExists)
                {
                    System.IO.File.Delete(tempFilePath);
                }
                using (FileStream stream = System.IO.File.Open(tempFilePath, fileExists ? FileMode.Append : FileMode.Create))
                {
                    // Only the first bytesToWrite bytes are written, so a part-filled reused
                    // buffer can be passed.
                    stream.Write(bytes, 0, bytesToWrite);
                    stream.Close();
                }
                return tempFilePath;
            }
            catch (Exception e)
            {
                // Any failure is wrapped, with the original kept as the inner exception.
                throw new Exception("File saving failed", e);
            }
        }

        public void StartIntent(string name, bool isUrl = false)
        {
            // With isUrl, the string is parsed as a URI and opened with ActionView. Otherwise it
            // is used as the intent action name.
            if (isUrl)
            {
                var uri = global::Android.Net.Uri.Parse(name);
                var intent = new Intent(Intent.ActionView, uri);
                CurrentActivity.StartActivity(intent);
            }
            else
            {
                Intent mainIntent = new Intent(name);
                CurrentActivity.StartActivity(mainIntent);
            }
        }

        public void Print(string FileName, string Uri)
        {           
            using (PrintManager printManager = CurrentActivity
                   .GetSystemService(Context.PrintService) as PrintManager)
            {               
                PrintAttributes.Builder builder = new PrintAttributes.Builder();
                builder.SetMediaSize(PrintAttributes.MediaSize.IsoA5);                
                PrintAttributes attributes = builder.Build();

                // A missing print manager makes the call return silently. The using block still
                // disposes the object when one exists.
                if (printManager == null)
                {
                    return;
                }
                printManager.Print(FileName,
                  new FilePrintDocumentAdapter(FileName, Uri),
                  attributes);
            }
        }
    }
}
