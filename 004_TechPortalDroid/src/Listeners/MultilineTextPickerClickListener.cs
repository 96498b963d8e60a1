/*
 * Forwards every click on the view to MultilineTextPickerRenderer.OnControlClick. The TextView
 * passed to the constructor is not kept, and the returned bool is dropped.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TechPortal.Droid.Controls;

namespace TechPortal.Droid.Listeners
{
    internal class MultilineTextPickerClickListener : Java.Lang.Object, View.IOnClickListener
    {
        #region IOnClickListener

        public MultilineTextPickerClickListener(TextView view)
        {
        }

        public void OnClick(View v)
        {
            OnDrawableClick(v);
        }

        #endregion

        public bool OnDrawableClick(View v)
        {
            return MultilineTextPickerRenderer.OnControlClick(v);
        }
    }
}
