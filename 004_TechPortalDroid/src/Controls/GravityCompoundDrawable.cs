/*
 * Wraps another drawable, reports its intrinsic size and draws it through a vertically translated
 * canvas; alpha and color filter calls are ignored.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace TechPortal.Droid.Controls
{
    internal class GravityCompoundDrawable : Drawable
    {
        private readonly Drawable _drawable;
        private readonly float _shift;

        public GravityCompoundDrawable(Drawable drawable, float shift = 0f)
        {
            _drawable = drawable;
            _shift = shift;
        }

        public override int IntrinsicWidth => _drawable.IntrinsicWidth;
        public override int IntrinsicHeight => _drawable.IntrinsicHeight;

        public override void Draw(Canvas? canvas)
        {
            // Moves up by half the canvas height less half the drawable height, then by _shift: a
            // 200-high canvas and a 40-high drawable with shift 0 give -100 + 20 = -80. Save and
            // Restore keep the translation out of later drawing.
            var canvasHeight = canvas.Height / 2f;
            var drawableHeight = _drawable.IntrinsicHeight / 2f;
            canvas.Save();
            canvas.Translate(0, -canvasHeight + drawableHeight + _shift);
            _drawable.Draw(canvas);
            canvas.Restore();
        }

        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }

        public override int Opacity => 0;
    }
}
