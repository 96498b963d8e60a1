/*
 * Gives ExtendedPicker the shared TextEditStyle look once a native control exists for a new
 * element: first the editor style in the element's text color, then the picker style on top.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using TelnoTor.Mobile.MelleMex.Controls;
using TechPortal.Droid.Controls;
using TechPortal.Droid.Listeners;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(ExtendedPicker), typeof(ExtendedPickerRenderer))]
namespace TechPortal.Droid.Controls
{
    internal class ExtendedPickerRenderer : PickerRenderer
    {
        public ExtendedPickerRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// No property-change override exists, so the style is set only at attach time.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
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
