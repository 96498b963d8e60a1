/*
 * Styles ExtendedTimePicker with the picker style and then the editor style in the element's text
 * color, and uses the element's Margin as the native control's padding. Later TextColor or Margin
 * changes each refresh only their own part.
 */
using Android.Content;
using Android.Graphics;
using TelnoTor.Mobile.MelleMex.Controls;
using System.ComponentModel;
using TechPortal.Droid.Controls;
using TechPortal.Droid.Listeners;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(ExtendedTimePicker), typeof(ExtendedTimePickerRenderer))]
namespace TechPortal.Droid.Controls
{
    internal class ExtendedTimePickerRenderer : TimePickerRenderer
    {
        public ExtendedTimePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || Control == null)
            {
                return;
            }
            TextEditStyle.SetPickerStyle(Control);
            TextEditStyle.SetEditorStyle(Control, Element.TextColor.ToAndroid());
            // Margin values are reused here as inner padding of the native view, on top of their
            // layout role around the element.
            TextEditStyle.SetPadding(Control, Element.Margin);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only the affected style is refreshed; other property changes are left to the base
            // renderer.
            if (e.PropertyName == TimePicker.TextColorProperty.PropertyName)
            {
                TextEditStyle.SetEditorStyle(Control, Element.TextColor.ToAndroid());
            }
            else if (e.PropertyName == Xamarin.Forms.View.MarginProperty.PropertyName)
            {
                TextEditStyle.SetPadding(Control, Element.Margin);
            }
        }
    }
}
