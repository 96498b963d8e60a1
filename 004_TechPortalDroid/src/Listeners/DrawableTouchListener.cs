using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using String = System.String;

namespace TechPortal.Droid.Listeners
{
  /// <summary>
  /// <para>
  /// This listener can be attached to a <see cref="TextView"/> to listen for touch
  /// events on a drawable. This listener can be attached to any drawable 
  /// (<see cref="TextView.Left"/>, <see cref="TextView.Right"/>, 
  /// <see cref="TextView.Top"/>, or <see cref="TextView.Bottom"/>).
  /// </para>
  /// In order to receive events, subclass this listener with your desired behavior
  /// and override <see cref="OnDrawableClick"/>.
  /// </summary>
  internal abstract class DrawableTouchListener : Java.Lang.Object,  View.IOnTouchListener
  {
      #region constructors and destructors

      /// <summary>
      /// A default fuzz to be used
      /// </summary>
      public const int DEFAULT_FUZZ = 20;

    /// <summary>
    /// This constructor allows you to pass in the drawable index (see indexes below)
    /// and the desired fuzz. The drawable index lets this listener know which
    /// of TextView's drawables should be listened to and the fuzz determines how far
    /// beyond the view bounds a touch should be received.
    /// <see cref="DEFAULT_FUZZ"/>
    /// </summary>
    /// <param name="view">  </param>
    /// <param name="drawableIndex">  </param>
    /// <param name="fuzz"> How far beyond the view bounds a touch will be received </param>
    protected DrawableTouchListener(TextView view, int drawableIndex, int fuzz)
    {
      // Fuzz is in pixels; callers must convert from dp or sp themselves.
      this.fuzz = fuzz;

      // GetCompoundDrawables returns left, top, right and bottom in that order, so drawableIndex
      // must be 0 to 3.
      var relative = view.GetCompoundDrawables();
      // The drawable is captured once at construction; drawables set on the view later are not
      // seen, and a null slot disables the listener.
      if (relative != null && relative.Length == 4)
        drawable = relative[drawableIndex];
    }

    #endregion

    #region IOnTouchListener

    /// <summary>
    /// The touch listener method, do not use. 
    /// Instead, override <seealso cref="OnDrawableClick"/>.
    /// All clicks on the drawable will throw to <seealso cref="OnDrawableClick"/>. 
    /// It is up to overriding implementations to utilize the
    /// parameters as they desire
    /// </summary>
    /// <param name="v"> The <see cref="TextView"/> that is to have its drawable
    ///          events listened to </param>
    /// <param name="e"> The touch event received </param>
    /// <returns> <code>true</code> if the <see cref="MotionEvent"/> was completely
    ///         handled, <code>false</code> otherwise </returns>
    public bool OnTouch(View v, MotionEvent e)
    {
      // Only the initial finger-down is tested, so moves and releases always fall through to the
      // view.
      if (e.Action == MotionEventActions.Down && drawable != null)
      {
        // Coordinates are relative to the view and truncated to whole pixels before the hit test.
        var x = (int) e.GetX();
        var y = (int) e.GetY();

        var bounds = drawable.Bounds;

        if (IsClickOnDrawable(x, y, v, bounds, fuzz))
          return OnDrawableClick(v);
      }

      // Returning false lets the view keep its normal touch handling, such as focus and cursor
      // placement.
      return false;
    }

      #endregion

      #region others

      /// <summary>
      /// <para>
      /// Left drawable index
      /// </para>
      /// This is not really a public API since it can be changed
      /// at any time
      /// </summary>

      public const int DRAWABLE_INDEX_LEFT = 0;

      /// <summary>
      /// <para>
      /// Top drawable index
      /// </para>
      /// This is not really a public API since it can be changed
      /// at any time
      /// </summary>

      public const int DRAWABLE_INDEX_TOP = 1;

      /// <summary>
      /// <para>
      /// Right drawable index
      /// </para>
      /// This is not really a public API since it can be changed
      /// at any time
      /// </summary>

      public const int DRAWABLE_INDEX_RIGHT = 2;
        /// <summary>
      /// <para>
      /// Bottom drawable index
      /// </para>
      /// This is not really a public API since it can be changed
      /// at any time
      /// </summary>

      public const int DRAWABLE_INDEX_BOTTOM = 3;

      /// <summary>
      /// The drawable that is to be listened to
      /// </summary>
      private readonly Drawable drawable;

      /// <summary>
      /// <para>
      /// How far beyond the view bounds a touch should be listened to
      /// </para>
      /// The higher this value is, the more lenient this listener will behave.
      /// A higher value makes it easier for a user to trigger this listener.
      /// A lower value makes it harder for a user to trigger this listener
      /// </summary>
      private readonly int fuzz;

    /// <summary>
    /// <para>
    /// This method is called when the actual touch event is completely
    /// handled, meaning this has been confirmed to be a valid touch on
    /// the drawable. Note: The arguments passed to this method are
    /// untouched from <see cref="OnTouch"/> and therefore does not guarantee
    /// any specific behavior. It is up to implementing classes to properly
    /// utilize the parameters
    /// </para>
    /// </summary>
    /// <param name="v"> The <see cref="TextView"/> that is to have its drawable event listened to </param>
    /// <returns> <code>true</code> if this drawable click is handled, <code>false</code> otherwise </returns>
    public abstract bool OnDrawableClick(View v);

    /// <summary>
    /// The actual logic for touch events, this is left up to the implementing class for control over
    /// X and Y points. If <seealso cref="OnDrawableClick"/> should be fired then this method should return
    /// <code>true</code>. <code>false</code> if otherwise
    /// </summary>
    /// <param name="x"> X  </param>
    /// <param name="y"> Y  </param>
    /// <param name="view"> The view that is to have its drawable click listened to </param>
    /// <param name="drawableBounds"> The bounds of the drawable of the given view </param>
    /// <param name="fuzz"> How far beyond the view bounds this listener should listen to </param>
    /// <returns> <code>true</code> if this event should be fired, <code>false</code> otherwise </returns>
    public abstract bool IsClickOnDrawable(int x, int y, View view, Rect drawableBounds, int fuzz);

    /// <summary>
    /// Defaults <code>fuzz</code> to <see cref="DEFAULT_FUZZ"/>. Due to Android's limited API
    /// we cannot provide the convenience once again of using <code>sp</code> instead of <code>px</code>
    /// at this low of a level. It is up to implementing developers to convert their <code>fuzz</code>
    /// values into <code>px</code>
    /// </summary>
    /// <param name="view">  </param>
    /// <param name="drawableIndex">  </param>
    protected DrawableTouchListener(TextView view, int drawableIndex) : this(view, drawableIndex, DEFAULT_FUZZ)
    {
    }
      #endregion
  }
}
