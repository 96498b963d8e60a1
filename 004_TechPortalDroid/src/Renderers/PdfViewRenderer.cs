/*
 * Attaching the element and each later change of its Uri both call ShowPages, which builds one
 * HTML string holding every page as a base64 PNG data URI and loads it into the native web view.
 * If any step throws, the error goes to ReportService and the view keeps whatever it showed
 * before.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(PdfView), typeof(TechPortal.Droid.Renderers.PdfViewRenderer))]
namespace TechPortal.Droid.Renderers
{
    /// <summary>
    /// Android's web view shows no PDF: each page of the file at the view's Uri is drawn with
    /// PdfRenderer and shown in the web view as an image, one under the other.
    /// </summary>
    public class PdfViewRenderer : WebViewRenderer
    {
        public PdfViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            ShowPages();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == PdfView.UriProperty.PropertyName)
                ShowPages();
        }

        void ShowPages()
        {
            var path = (Element as PdfView)?.Uri;
            // Control is null until the native web view exists, and an empty Uri leaves the
            // current content as it is.
            if (Control == null || string.IsNullOrEmpty(path))
                return;

            try
            {
                var html = new StringBuilder("<html><body style=\"margin:0\">");
                // The renderer owns the file descriptor and closes it; one page may be open at a time.
                var pdf = new PdfRenderer(ParcelFileDescriptor.Open(new Java.IO.File(path), ParcelFileMode.ReadOnly));
                for (var i = 0; i < pdf.PageCount; i++)
                {
                    var page = pdf.OpenPage(i);
                    // The bitmap is twice the page size in each direction to keep the image sharp;
                    // a 612×792 page becomes 1224×1584 pixels, which width:100% then scales to fit
                    // the view.
                    var bitmap = Bitmap.CreateBitmap(page.Width * 2, page.Height * 2, Bitmap.Config.Argb8888);
                    // Render draws onto the bitmap as it is, so white is filled first; otherwise
                    // unpainted areas would stay transparent.
                    bitmap.EraseColor(Android.Graphics.Color.White);
                    page.Render(bitmap, null, null, PdfRenderMode.ForDisplay);
                    page.Close();
                    using (var png = new MemoryStream())
                    {
                        bitmap.Compress(Bitmap.CompressFormat.Png, 100, png);
                        html.Append("<img style=\"width:100%\" src=\"data:image/png;base64,")
                            .Append(Convert.ToBase64String(png.ToArray())).Append("\"/>");
                    }
                    // Recycling once the PNG is encoded keeps only one page bitmap in memory at a
                    // time.
                    bitmap.Recycle();
                }
                pdf.Close();

                // The base URL can be null because each image is an inline data URI that needs no
                // resolving.
                Control.LoadDataWithBaseURL(null, html.Append("</body></html>").ToString(), "text/html", "utf-8", null);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }
    }
}
