/*
 * Marks an EditText as disposed so other code can read IsDisposed before touching it again. The
 * five constructors only pass their arguments to the matching EditText constructors. The one with
 * IntPtr and JniHandleOwnership is the form the runtime uses to wrap an existing Java instance.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using System;

namespace TechPortal.Droid.Controls
{
    /// <summary>
    /// Has the same behavior as <see cref="EditText"/>, but records whether it has been disposed.
    /// </summary>
    public class DisposableHandledEditText : EditText
    {
        public bool IsDisposed { get; private set; }

        public DisposableHandledEditText(Context context)
            : base(context)
        {
        }

        public DisposableHandledEditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public DisposableHandledEditText(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public DisposableHandledEditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DisposableHandledEditText(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The flag is set before the base disposal runs, so code reached during that disposal
            // already sees true. It is set on both the disposing and the finalizer paths.
            IsDisposed = true;
            base.Dispose(disposing);
        }
    }
}
