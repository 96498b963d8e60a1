/*
 * Replaces the default renderer for every Entry, not only ExtendedEntry. Each attached entry gets
 * the shared editor style in its text color. An ExtendedEntry also has its Padding pushed to the
 * native view when attached and whenever Padding changes. Any entry whose text becomes empty has
 * its hint colors reapplied.
 */
using System.ComponentModel;
using Android.Content;
using Android.Widget;
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using EntryRenderer = TechPortal.Droid.Controls.EntryRenderer;

[assembly: ExportRenderer(typeof(Entry), typeof(EntryRenderer))]
namespace TechPortal.Droid.Controls
{
    public class EntryRenderer : Xamarin.Forms.Platform.Android.EntryRenderer
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<global::Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || Control == null)
            {
                return;
            }

            TextEditStyle.SetEditorStyle(Control, e.NewElement.TextColor.ToAndroid());
            // Plain Entry instances stop here with no padding applied.
            if (e.NewElement is not ExtendedEntry extendedEntry)
            {
                return;
            }
            TextEditStyle.SetPadding(Control, extendedEntry.Padding);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Runs only when Text changed to null or empty, so the hint now shown in the empty
            // field gets the styled hint colors.
            if (e.PropertyName == Entry.TextProperty.PropertyName &&
                string.IsNullOrEmpty(Element.Text))
            {
                TextEditStyle.SetEditorHintTextColors(Control);
            }
            if (e.PropertyName == ExtendedEntry.PaddingProperty.PropertyName && Element is ExtendedEntry extendedEntry)
            {
                TextEditStyle.SetPadding(Control, extendedEntry.Padding);
            }
        }
    }
}
