// Stand-in for SkiaSharp.Views.Forms (package SkiaSharp.Views.Forms): a view whose content the app paints with
// SkiaSharp. The surface is a raster of the view's size in device pixels.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Paints the view anew: raises PaintSurface with a surface of the view's size (nothing while
        /// it has no size).
        /// </summary>
        public void InvalidateSurface()
        {
            if (Width <= 0 || Height <= 0 || PaintSurface == null)
                return;

            var scale = Device.Info.ScalingFactor;
            var info = new SKImageInfo((int)Math.Ceiling(Width * scale), (int)Math.Ceiling(Height * scale));
            using (var surface = SKSurface.Create(info))
            {
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface));
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
