/*
 * Draws SeparatorLine's border as a rounded-rectangle outline over the normal frame drawing, using
 * the element's BorderColor and CornerRadius. Nothing extra is drawn when the element is missing
 * or the border alpha is zero.
 */
using Android.Content;
using Android.Graphics;
using TechPortal.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using SeparatorLineRenderer = TechPortal.Droid.Controls.SeparatorLineRenderer;

[assembly: ExportRenderer(typeof(TelnoTor.Mobile.MelleMex.Controls.SeparatorLine), typeof(SeparatorLineRenderer))]
namespace TechPortal.Droid.Controls
{
    public class SeparatorLineRenderer : FrameRenderer
    {
        public SeparatorLineRenderer(Context context) : base(context)
        { }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            if (Element == null || Element.BorderColor.A <= 0)
            {
                return;
            }
            Paint paint = new Paint { AntiAlias = true };
            using (paint)
            using (var strokePath = new Path())
            using (Path.Direction cw = Path.Direction.Cw)
            using (Paint.Style stroke = Paint.Style.Stroke)
            using (var rect = new RectF(0, 0, canvas.Width, canvas.Height))
            {
                var cornerRadius = Element.CornerRadius;
                // Negative radii become 0, and others are converted from Forms units to pixels: 4
                // on a density-2 screen gives 8 px.
                var radius = cornerRadius < 0 ? 0 : ContextExtensions.ToPixels(global::Android.App.Application.Context, cornerRadius);
                strokePath.AddRoundRect(rect, radius, radius, cw);
                // Stroke width stays at the Paint default of 0, which Android draws as a one-pixel
                // hairline.
                paint.SetStyle(stroke);

                paint.Color = Element.BorderColor.ToAndroid();
                canvas.DrawPath(strokePath, paint);
            }
        }
    }
}
