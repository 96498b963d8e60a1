/*
 * Print adapter that sends an existing file to the Android print framework as one document. Layout
 * reports the given file name and the Document content type. Write copies the file at the stored
 * path into the print destination descriptor and then reports all pages. Any failure is passed to
 * the callback as the exception message.
 */
using System;
using Android.OS;
using Java.IO;
using Stream = System.IO.Stream;
using Android.Graphics.Pdf;
using Android.Print;

namespace TechPortal.Droid.Helpers
{
    public class FilePrintDocumentAdapter : PrintDocumentAdapter
    {
        string _fileName;
        string _filePath;

        public FilePrintDocumentAdapter(string fileName, string filePath)
        {
            _fileName = fileName;
            _filePath = filePath;

        }

        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal,
            LayoutResultCallback callback, Bundle extras)
        {
            // Cancellation is checked only here, before layout. The write step does not look at
            // its signal.
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }

            var builder = new PrintDocumentInfo.Builder(_fileName);
            builder.SetContentType(PrintContentType.Document);
            // The true argument tells the framework the layout changed, so it calls OnWrite next.
            callback.OnLayoutFinished(builder.Build(), true);
        }

        public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination,
            CancellationSignal cancellationSignal, WriteResultCallback callback)
        {
            try
            {
                using (InputStream input = new FileInputStream(_filePath))
                
                using (Java.IO.OutputStream output = new FileOutputStream(destination.FileDescriptor))
                {
                    // Copies the file in chunks of 1024 bytes. Read returns -1 at end of file,
                    // which ends the loop.
                    byte[] buf = new byte[1024];
                    int bytesRead;

                    while ((bytesRead = input.Read(buf)) > 0)
                        output.Write(buf, 0, bytesRead);
                }

                // Reached only after a successful copy; on any exception the callback is told the
                // write failed.
                callback.OnWriteFinished(new PageRange[] { PageRange.AllPages });
            }
            catch (FileNotFoundException e)
            {
                callback.OnWriteFailed(e.Message);
            }
            catch (Exception e)
            {
                callback.OnWriteFailed(e.Message);
            }
        }
    }
}
