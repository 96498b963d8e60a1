/*
 * Static helpers that restyle a native EditText: background tint, text and hint color state lists,
 * single-line ellipsizing, font size in sp, and padding converted through LayoutHelper.
 * SetEditorStyle, SetPickerStyle and SetFontSize report exceptions to ReportService.
 * SetEditorTextColors, SetEditorHintTextColors and SetPadding do not catch.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Styles;
using TechPortal.Droid.Helpers;
using Xamarin.Forms.Platform.Android;
using Thickness = Xamarin.Forms.Thickness;

namespace TechPortal.Droid
{
    internal class TextEditStyle
    {
        /// <summary>
        /// Paired by position with the color arrays below. ColorStateList takes the first set
        /// matching the view's state, so an enabled EditText gets the first color and a disabled,
        /// unchecked one gets the third.
        /// </summary>
        private static readonly int[][] EditTextStates = {
            new[] {
                Android.Resource.Attribute.StateEnabled
            },
            new []{
                Android.Resource.Attribute.StateEnabled
            },
            new []{
                -Android.Resource.Attribute.StateChecked
            }
        };

        public static void SetEditorStyle(EditText edit, Color textColor)
        {
            try
            {
                // Mutate gives this view its own copy of the background, so the color filter does
                // not tint other views sharing that drawable.
                edit.Background.Mutate().SetColorFilter(AppStyles.ColorSet.LabelPrimaryDark.ToAndroid(),
                    PorterDuff.Mode.SrcAtop);
                SetEditorTextColors(edit, textColor);
                SetEditorHintTextColors(edit);
            }
            catch (System.Exception exception)
            {
                ReportService.Report(exception);
            }
        }

        public static void SetEditorTextColors(EditText edit, Color textColor)
        {
            // textColor converts implicitly to an int for the enabled state; PrimaryBlond fills
            // the other positions.
            int[] colors =
            {
                textColor,
                AppStyles.ColorSet.PrimaryBlond.ToAndroid(),
                AppStyles.ColorSet.PrimaryBlond.ToAndroid()
            };

            edit.SetTextColor(new ColorStateList(EditTextStates, colors));
        }

        public static void SetEditorHintTextColors(EditText edit)
        {
            int[] colors =
            {
                AppStyles.ColorSet.LightTextColor.ToAndroid(),
                AppStyles.ColorSet.PrimaryBlond.ToAndroid(),
                AppStyles.ColorSet.PrimaryBlond.ToAndroid()
            };
            edit.SetHintTextColor(new ColorStateList(EditTextStates, colors));

            // Replaces the view's background with a transparent drawable, so a background or tint
            // set before this call is no longer shown.
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetColor(Color.Transparent);

            edit.SetBackground(gradientDrawable);
        }

        public static void SetPickerStyle(EditText edit)
        {
            try
            {
                edit.SetSingleLine(true);
                edit.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
            }
            catch (System.Exception exception)
            {
                ReportService.Report(exception);
            }
        }

        public static void SetFontSize(EditText edit, double fontSize)
        {
            try
            {
                // Sp units make the size follow the user's font scale setting.
                edit.SetTextSize(Android.Util.ComplexUnitType.Sp, (float) fontSize);
            }
            catch (System.Exception exception)
            {
                ReportService.Report(exception);
            }
        }

        public static void SetPadding(EditText control, Thickness padding)
        {
            // Each side of the Xamarin.Forms Thickness is converted separately to device pixels.
            var left = LayoutHelper.GetPixels(padding.Left);
            var top = LayoutHelper.GetPixels(padding.Top);
            var right = LayoutHelper.GetPixels(padding.Right);
            var bottom = LayoutHelper.GetPixels(padding.Bottom);

            control.SetPadding(left, top, right, bottom);
        }
    }
}
