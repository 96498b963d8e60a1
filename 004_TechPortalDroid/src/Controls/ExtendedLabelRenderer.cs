/*
 * Applies ExtendedLabel extras to the native TextView once, when the element is attached. UpdateUi
 * sets a font loaded by name through TrySetFont, a font size, and underline or strike-through
 * paint flags. No property-change override exists, so later changes to these properties are not
 * applied here.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using TelnoTor.Mobile.MelleMex.Controls;
using TechPortal.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Object = Java.Lang.Object;

[assembly: ExportRenderer(typeof(ExtendedLabel), typeof(ExtendedLabelRenderer))]
namespace TechPortal.Droid.Controls
{
    public class ExtendedLabelRenderer : LabelRenderer
    {
        public ExtendedLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            // The cast holds because the renderer is registered only for ExtendedLabel. A null
            // Element is skipped, a null Control is not guarded here.
            if (Element == null)
            {
                return;
            }
            var label = (ExtendedLabel)Element;
            var control = Control;
            UpdateUi(label, control);
        }

        private void UpdateUi(ExtendedLabel view, TextView control)
        {
            if (!string.IsNullOrEmpty(view.FontName))
            {
                var fontName = view.FontName;

                // Appends ".ttf" unless the last dot is four characters from the end: "Roboto" (-1
                // vs 2) becomes "Roboto.ttf", "Roboto.otf" (dot at 6, length 10) is kept, and
                // "My.Font" becomes "My.Font.ttf".
                if (fontName.LastIndexOf(".", StringComparison.Ordinal) != fontName.Length - 4)
                {
                    fontName += ".ttf";
                }
                control.Typeface = TrySetFont(fontName);
            }

            // Zero or negative sizes keep the control's current size; a positive value is set in
            // scaled pixels.
            if (view.FontSize > 0)
            {
                control.TextSize = (float)view.FontSize;
            }

            // Flags are only OR-ed in here, so turning a flag off on the element does not remove
            // it.
            if (view.IsUnderline)
            {
                control.PaintFlags |= PaintFlags.UnderlineText;
            }

            if (view.IsStrikeThrough)
            {
                control.PaintFlags |= PaintFlags.StrikeThruText;
            }
        }

        /// <summary>
        /// Tries the fonts/ asset folder, then a fonts/ file path, logging each failure and falling
        /// back to Typeface.Default, so a missing font never throws out of UpdateUi.
        /// </summary>
        private Typeface TrySetFont(string fontName)
        {
            try
            {
                return Typeface.CreateFromAsset(Context.Assets, $"fonts/{fontName}");
            }
            catch (Exception assetException)
            {
                Console.WriteLine("not found in assets. Exception: {0}", assetException);
                try
                {
                    return Typeface.CreateFromFile($"fonts/{fontName}");
                }
                catch (Exception fileException)
                {
                    Console.WriteLine("not found by file. Exception: {0}", fileException);
                    return Typeface.Default;
                }
            }
        }
    }
}
