/*
 * Runs Android Linkify over a ClickableLabel's native TextView once the element is attached, so
 * phone-number-like and e-mail-like runs become links with a tel: or mailto: prefix.
 */
using Android.Text.Util;
using Java.Util.Regex;
using TelnoTor.Mobile.MelleMex.Controls;
using TechPortal.Droid.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ClickableLabel), typeof(ClickableLabelRenderer))]
namespace TechPortal.Droid.Controls
{
    public class ClickableLabelRenderer : LabelRenderer
    {
        public ClickableLabelRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null || Control == null)
            {
                return;
            }
            // Phone pattern: 2 to 5 digits, dots or hyphens at a word boundary, then 5 to 10
            // digits, spaces, dots or hyphens; "030-1234567" matches as "030-" plus "1234567".
            var phone = Pattern.Compile("\\b[0-9.-]{2,5}[0-9 .-]{5,10}");
            var mail = Pattern.Compile("[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\\.[A-Za-z]{2,4}");

            Linkify.AddLinks(Control, phone, "tel:");
            Linkify.AddLinks(Control, mail, "mailto:");
        }
    }
}
