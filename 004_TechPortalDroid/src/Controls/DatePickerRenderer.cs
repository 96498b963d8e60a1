/*
 * Gives ExtendedDatePicker the shared TextEditStyle look once a native control exists for a new
 * element: first the editor style in the element's text color, then the picker style on top.
 */
using Android.Content;
using Android.Graphics;
using TelnoTor.Mobile.MelleMex.Controls;
using TechPortal.Droid.Listeners;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;
using DatePickerRenderer = TechPortal.Droid.Controls.DatePickerRenderer;

[assembly: ExportRenderer(typeof(ExtendedDatePicker), typeof(DatePickerRenderer))]
namespace TechPortal.Droid.Controls
{
    internal class DatePickerRenderer : Xamarin.Forms.Platform.Android.DatePickerRenderer
    {
        public DatePickerRenderer(Context context) : base(context)
        {
        }
        /// <summary>
        /// Styling runs only here; this class adds no property-change handling, so it does not
        /// re-style after a later TextColor change.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || Control == null)
            {
                return;
            }
            TextEditStyle.SetEditorStyle(Control, e.NewElement.TextColor.ToAndroid());
            TextEditStyle.SetPickerStyle(Control);
        }
    }
}
