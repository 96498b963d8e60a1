// Stand-in for Xamarin.Essentials (package Xamarin.Essentials): MainThread, on the main thread of the
// Xamarin.Forms platform the app runs on (the host's), as on the phone it is the Android main looper.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static bool IsMainThread => !Device.IsInvokeRequired;

        /// <summary>
        /// On the main thread the action runs at once; else it is queued there.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            return InvokeOnMainThreadAsync(async () =>
            {
                await funcTask().ConfigureAwait(false);
                return true;
            });
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            if (IsMainThread)
                return funcTask();

            var tcs = new TaskCompletionSource<T>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    tcs.TrySetResult(await funcTask().ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });
            return tcs.Task;
        }
    }
}
