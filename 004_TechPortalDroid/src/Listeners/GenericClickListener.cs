/*
 * Click listeners that run a callback. The async one ignores clicks while the task from an earlier
 * click is still pending, so a double tap does not run the callback twice.
 */
using System;
using Android.Views;
using Xamarin.Forms.Platform.Android.AppCompat;

namespace TechPortal.Droid.Listeners
{
	class GenericClickListener : Java.Lang.Object, View.IOnClickListener
	{
		private readonly Action _callback;

		public GenericClickListener(Action callback)
		{
			_callback = callback;
		}

		public void OnClick(global::Android.Views.View v)
		{
			_callback();
		}
	}

    public class AsyncClickListener : Java.Lang.Object, View.IOnClickListener
    {
        private readonly Func<System.Threading.Tasks.Task> _callbackFunc;

        /// <summary>
        /// Set before awaiting and cleared after the task completes. It is only touched from click
        /// handling on the UI thread.
        /// </summary>
        private bool _isRunning;

        #region IOnClickListener implementation

        public AsyncClickListener(Func<System.Threading.Tasks.Task> callback)
        {
            _callbackFunc = callback;
        }

        public async void OnClick(View v)
        {
			if(_isRunning)
				return;

			_isRunning = true;
			await _callbackFunc.Invoke();
            _isRunning = false;
        }
        #endregion

    }
}
