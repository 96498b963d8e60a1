using TechPortal.Droid.Controls;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace TechPortal.Droid.Listeners
{
  internal class RightDrawableTouchListener : DrawableTouchListener 
  {
      #region constructors and destructors

      public RightDrawableTouchListener(TextView view) : base(view, DRAWABLE_INDEX_RIGHT)
    {
    }

    public RightDrawableTouchListener(TextView view, int fuzz) : base(view, DRAWABLE_INDEX_RIGHT, fuzz)
    {
    }

      #endregion

    /// <summary>
    /// The actual logic for how you want to handle the touch event. This method
    /// can throw out clicks into empty space (meaning it is not within the actual
    /// bounds of the drawable) or clicks where the first index of the drawable is
    /// closer to the left than the left bounds of the drawable. It just depends on
    /// the shape of your call to action
    /// </summary>
    /// <param name="x"> X  </param>
    /// <param name="y"> Y  </param>
    /// <param name="view"> The view that is to have its drawable click listened to </param>
    /// <param name="drawableBounds"> The bounds of the drawable of the given view </param>
    /// <param name="fuzz"> How far beyond the view bounds this listener should listen to </param>
    /// <returns> <code>true</code> if this event should be fired, <code>false</code> otherwise </returns>
    public override bool IsClickOnDrawable(int x, int y, View view, Rect drawableBounds, int fuzz)
    {
      // The hit area is the drawable's box at the right padding edge, widened by fuzz on all
      // sides.
      var width = drawableBounds.Width();
      var height = drawableBounds.Height();
      // Example: width 500, right padding 20, drawable 48x48, fuzz 20, top padding 10 gives x
      // between 412 and 500 and y between -10 and 78.
      if (x >= view.Width - view.PaddingRight - width - fuzz && x <= view.Width - view.PaddingRight + fuzz &&
          y >= view.PaddingTop - fuzz && y <= height + view.PaddingTop + fuzz)
      {
        return true;
      }
      return false;
    }

    public override bool OnDrawableClick(View v)
    {
      return MultilineTextPickerRenderer.OnControlClick(v);
    }
  }
}
