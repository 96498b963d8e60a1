/*
 * Makes a native text view select all of its text whenever it gains focus. Other controls are left
 * unchanged, and detaching does not undo it.
 */
using Android.Widget;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportEffect(typeof(TechPortal.Droid.Effects.SelectAllOnFocusEffect), "SelectAllOnFocusEffect")]
namespace TechPortal.Droid.Effects
{
    public class SelectAllOnFocusEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if (Control is TextView textView)
                textView.SetSelectAllOnFocus(true);
        }

        protected override void OnDetached()
        {
        }
    }
}
