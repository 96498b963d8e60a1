/*
 * Watches the public DCIM/Screenshots folder. Each time a file there is closed after writing, the
 * app's full version is drawn as faint text on the image, which is written back over the same file
 * as PNG. OnEvent builds the full path and skips a repeat of the last handled one; MakeWaterMark
 * decodes the file, marks it through GetMarkedBitmap and overwrites it.
 */
using System;
using System.IO;
using Android.Graphics;
using Android.OS;
using Java.Util;
using TelnoTor.Mobile.MelleMex;

namespace TechPortal.Droid.Services
{
    public class ScreenshotWaterMarkService : FileObserver
    {
        private const char Dot = '.';
        private static readonly string DirectoryPath = $"{Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim)}/Screenshots/";
        private static readonly string CurrentAppVersion = Xamarin.Forms.DependencyService.Get<IInfoService>().AppFullVersion;
        private string _lastPath = string.Empty;

        public ScreenshotWaterMarkService() : base(DirectoryPath, FileObserverEvents.CloseWrite) { }

        public override void OnEvent(FileObserverEvents e, string path)
        {
            // Writing the marked image back closes the file again and raises another CloseWrite
            // for the same name. Comparing with _lastPath stops that event from stamping it a
            // second time.
            if (string.IsNullOrEmpty(path) || _lastPath == DirectoryPath + path)
                return;

            // All leading dots are removed, so '.shot.png' is handled as 'shot.png'.
            if (path.StartsWith(Dot))
                path = path.TrimStart(Dot);

            _lastPath = DirectoryPath + path;
            MakeWaterMark(_lastPath);
        }

        private void MakeWaterMark(string path)
        {
            if (!File.Exists(path))
                return;

            using (var fileStream = new FileStream(path, FileMode.Open))
            {
                using (var bitmap = Android.Graphics.BitmapFactory.DecodeStream(fileStream))
                {
                    if (bitmap != null)
                    {
                        try
                        {
                            using (var markedBitmap = GetMarkedBitmap(bitmap, CurrentAppVersion))
                            {
                                // Rewinds so the PNG, at quality 100, is written from the file's
                                // first byte.
                                fileStream.Position = 0;
                                markedBitmap.Compress(Bitmap.CompressFormat.Png, 100, fileStream);
                            }
                        }
                        catch (Exception)
                        {
                            // A failure while marking is swallowed and a garbage collection is
                            // forced.
                            GC.Collect();
                        }
                    }
                }

                fileStream.Close();
            }
        }

        private Bitmap GetMarkedBitmap(Bitmap src, string waterMark)
        {
            // The text baseline sits 75 px from the left and 100 px from the top, drawn in black
            // at alpha 40 of 255 as 40 px underlined text.
            var location = new Point(75, 100);
            var tmpBitmap = Bitmap.CreateBitmap(src.Width, src.Height, src.GetConfig());
            using (var canvas = new Canvas(tmpBitmap))
            {
                canvas.DrawBitmap(src, 0, 0, null);

                var paint = new Paint
                {
                    Color = Color.Black,
                    Alpha = 40,
                    TextSize = 40f,
                    AntiAlias = true,
                    UnderlineText = true,
                };
                paint.SetStyle(Paint.Style.Fill);
                canvas.DrawText(waterMark, location.X, location.Y, paint);
            }
            return tmpBitmap;
        }
    }
}
