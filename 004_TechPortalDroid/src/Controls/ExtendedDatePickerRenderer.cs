/*
 * Android renderer for Xamarin.Forms DatePicker. It applies the shared TextEditStyle picker and
 * editor styling, the element's text color, and padding taken from the element's Margin. Later
 * property changes re-apply only the color or only the padding.
 */
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TechPortal.Droid.Controls
{
    /// <summary>
    /// Date picker renderer with default style and custom color settings
    /// </summary>

    class ExtendedDatePickerRenderer : DatePickerRenderer
    {
        public ExtendedDatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            // Skips styling when the element is being detached (NewElement null) or when no native
            // control exists yet.
            if (e.NewElement == null || Control == null) return;

            TextEditStyle.SetPickerStyle(Control);
            TextEditStyle.SetEditorStyle(Control, Element.TextColor.ToAndroid());
            TextEditStyle.SetPadding(Control, Element.Margin);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // A text color change re-runs only the editor style and returns, so the padding is
            // left as it is.
            if (e.PropertyName == TimePicker.TextColorProperty.PropertyName)
            {
                TextEditStyle.SetEditorStyle(Control, Element.TextColor.ToAndroid());
                return;
            }

            if (e.PropertyName == View.MarginProperty.PropertyName)
                TextEditStyle.SetPadding(Control, Element.Margin);
        }
    }
}
