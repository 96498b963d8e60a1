/*
 * Provides a mutual-exclusion lock that can be awaited. LockAsync waits on a one-slot semaphore
 * and yields an IDisposable whose Dispose releases that slot, so callers hold the lock inside a
 * using block around await LockAsync(). A single releaser, built in the constructor, is handed out
 * for every acquisition.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex {
    public sealed class AsyncLock {
        readonly Task<IDisposable> releaser;
        readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public AsyncLock() {
            releaser = Task.FromResult((IDisposable)new Releaser(this));
        }

        public Task<IDisposable> LockAsync() {
            var wait = semaphore.WaitAsync();
            // If the wait finished synchronously, the cached completed task is returned with no
            // allocation; otherwise a continuation returns the same releaser once the semaphore is
            // actually acquired.
            return wait.IsCompleted ?
                releaser :
                wait.ContinueWith((_, state) => (IDisposable)state,
                    releaser.Result, CancellationToken.None,
                    TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        sealed class Releaser : IDisposable {
            readonly AsyncLock toRelease;

            internal Releaser(AsyncLock toRelease) {
                this.toRelease = toRelease;
            }

            public void Dispose() {
                toRelease.semaphore.Release();
            }
        }
    }
}
