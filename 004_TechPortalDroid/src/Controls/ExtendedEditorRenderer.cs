/*
 * Styles ExtendedEditor through TextEditStyle: it applies the editor style in the element's text
 * color when attached, and pushes the element's Padding to the native view when attached and again
 * on every Padding change.
 */
using Android.Content;
using TelnoTor.Mobile.MelleMex.Controls;
using System.ComponentModel;
using TechPortal.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ExtendedEditor), typeof(ExtendedEditorRenderer))]
namespace TechPortal.Droid.Controls
{
    internal class ExtendedEditorRenderer : Xamarin.Forms.Platform.Android.EditorRenderer
    {
        public ExtendedEditorRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || Control == null)
            {
                return;
            }
            TextEditStyle.SetEditorStyle(Control, e.NewElement.TextColor.ToAndroid());
            if (e.NewElement is not ExtendedEditor extendedEditor)
            {
                return;
            }
            TextEditStyle.SetPadding(Control, extendedEditor.Padding);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Padding is read again from the element each time, so the native inset follows later
            // changes. The cast relies on the renderer being registered for ExtendedEditor.
            if (e.PropertyName == ExtendedEditor.PaddingProperty.PropertyName)
            {
                TextEditStyle.SetPadding(Control, ((ExtendedEditor)this.Element).Padding);
            }
        }
    }
}
