// Stand-in for the Android main looper: one thread that runs the queued work in order. Xamarin.Forms,
// Xamarin.Essentials' MainThread and every await begun on it come back to it.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace TechPortal.Host
{
    public sealed class Looper : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;

        public Looper()
        {
            thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        public void Post(Action action) => queue.Add(action);

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try
                    {
                        d(state);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs action on the main thread every interval while it returns true, as Device.StartTimer does.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// An exception that escapes the work (an async void that threw) would end the app on the
        /// phone; here it is printed and the loop goes on.
        /// </summary>
        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[host] unhandled exception on the main thread: {ex}");
                }
            }
        }
    }
}
