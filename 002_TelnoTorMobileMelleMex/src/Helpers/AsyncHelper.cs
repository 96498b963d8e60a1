using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class AsyncHelper
    {
        private const int CheckIntervalMilliseconds = 50;

        /// <summary>
        /// Waits, without blocking, while waitWhile is true (for example until a view has its
        /// binding context and parent), then runs action on the main thread.
        /// </summary>
        public static async void WaitForConditionAsync(Func<bool> waitWhile, Action action)
        {
            while (waitWhile())
            {
                await Task.Delay(CheckIntervalMilliseconds);
            }

            Device.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// Runs the async work on the thread pool and blocks the caller until its result is ready.
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the async work on the thread pool and blocks the caller until it is done.
        /// </summary>
        public static void RunSync(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
