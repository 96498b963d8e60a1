/*
 * Guards an async action against repeated taps. ExecuteAsync drops a call while another is still
 * running or within 800 ms of the last successful run. An unsynchronized check runs first, then
 * the semaphore admits one caller at a time and the check is repeated, so near-simultaneous taps
 * run the action once.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

namespace TelnoTor.Mobile.MelleMex
{
    public class MultiTapProtector
    {
        private readonly double _delay = 800;

        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        private DateTime _lastExecute;
        private bool _isProcessing;

        public string Id { get; }

        public MultiTapProtector()
        {
            // 16 random bytes make a GUID, which is formatted as 32 hex digits with no hyphens.
            var bytes = new byte[128 / 8];
            using (var crng = new RNGCryptoServiceProvider())
            {
                crng.GetBytes(bytes);
            }

            Id = new Guid(bytes).ToString("N");
        }

        public async Task ExecuteAsync<T>(Func<T, Task> execute, T param = default)
        {
            if (CantExecute()) return;

            await _semaphore.WaitAsync().ConfigureAwait(true);
            if (CantExecute())
            {
                _semaphore.Release();
                return;
            }

            try
            {
                _isProcessing = true;
                await execute(param).ConfigureAwait(true);
                // Set only on success, so a throwing action starts no 800 ms window; its exception
                // is reported and not rethrown.
                _lastExecute = DateTime.Now;
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                _isProcessing = false;
                _semaphore.Release();
            }
        }

        private bool CantExecute()
        {
            // On a fresh instance _lastExecute is DateTime.MinValue, so the elapsed time is huge
            // and the first tap always runs.
            return _isProcessing || (DateTime.Now - _lastExecute).TotalMilliseconds < _delay;
        }
    }
}
