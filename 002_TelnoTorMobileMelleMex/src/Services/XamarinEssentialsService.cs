/*
 * Tracks whether the device is online and raises `ConnectivityChanged` when that state flips. A
 * check is triggered either by the Essentials connectivity event or by the background job event,
 * depending on client options. The result comes either from the event's network access or from
 * pinging several endpoints in parallel. On a change, it updates `App`, records the offline
 * period, and raises the event on the main thread. The service handles that event itself to show
 * or hide the offline popup. It also wraps the main-thread dispatch helpers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Services
{
    /// <summary>
    /// Contains various Xamarin.Essential calls re-written to C# as PCL
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class XamarinEssentialsService : IXamarinEssentialsService
    {
        public event EventHandler<EventArgs>? ConnectivityChanged;
        private SemaphoreSlim _connectivityCheckSemaphore = new SemaphoreSlim(1);
        private bool _isCheckingConnectivity;
        /// <summary>
        /// Maps each ping URL to a check on the first 512 characters of its response body. A reply
        /// counts as online only when that check returns true.
        /// </summary>
        private ConcurrentDictionary<string, Func<string, bool>> _pingEndpointsAndValidators = new ConcurrentDictionary<string, Func<string, bool>>(new Dictionary<string, Func<string, bool>>
            {
                { "https://google.com", c => !string.IsNullOrWhiteSpace(c) && c.Contains("google") && c.Contains("Google") },
                { "https://www.company.example", c => !string.IsNullOrWhiteSpace(c) && c.Contains("Company") && c.Contains("Security") && c.Contains("Alarm") },
                { new Uri(new Uri("https://techportal.example/TechPortalGEN2/"), "pinginfo.txt").ToString(), c => !string.IsNullOrWhiteSpace(c) && c.Contains("TechPortal") }
             });

        public XamarinEssentialsService()
        {
            var isWiFiCheckUsingEssentialsEnabled = Configuration.ClientOptions.IsWifiCheckWithXamarinEssentialsEnabled;
            var isWiFiCheckJobEnabled = Configuration.ClientOptions.IsWifiCheckJobEnabled;

            // Equivalent to "Essentials check enabled or job disabled". When both options are on,
            // both the Essentials event and the job event trigger checks.
            if (isWiFiCheckUsingEssentialsEnabled || (!isWiFiCheckUsingEssentialsEnabled && !isWiFiCheckJobEnabled))
            {
                Connectivity.ConnectivityChanged += OnConnectivityChanging;
            }

            if (isWiFiCheckJobEnabled)
            {
                TechPortalBackgroundJob.EventFired += OnConnectivityChanging;
            }

            ConnectivityChanged += OnConnectivityChanged;
        }

        /// <summary>
        /// Unhooks all three handlers that the constructor may have attached.
        /// </summary>
        ~XamarinEssentialsService()
        {
            Connectivity.ConnectivityChanged -= OnConnectivityChanging;
            TechPortalBackgroundJob.EventFired -= OnConnectivityChanging;
            ConnectivityChanged -= OnConnectivityChanged;
        }

        /// <summary>
        /// Subsribes to Connectivity.ConnectivityChanged event to inform app about connectivity state change
        /// </summary>
        /// <param name="e"></param>
        private async void OnConnectivityChanging(object sender, EventArgs e)
        {
            // Events that arrive while a check is running are dropped rather than queued. The
            // semaphore serializes the few that pass before the flag is set.
            if (_isCheckingConnectivity)
            {
                return;
            }

            try
            {
                await _connectivityCheckSemaphore.WaitAsync().ConfigureAwait(false);
                _isCheckingConnectivity = true;

                var isOnline = false;

                if (Configuration.ClientOptions.IsWifiCheckWithXamarinEssentialsEnabled || !Configuration.ClientOptions.IsWifiCheckJobEnabled)
                {
                    // On this path the event args are treated as Essentials connectivity args. Any
                    // network access other than `None` counts as online.
                    isOnline = (e as ConnectivityChangedEventArgs).NetworkAccess != NetworkAccess.None;
                }
                else if (Configuration.ClientOptions.IsWifiCheckJobEnabled)
                {
                    isOnline = await CheckOnlineStatusAsync().ConfigureAwait(false);
                }

                // Returning here still runs the `finally` block, which clears the flag and
                // releases the semaphore.
                if (App.isOnline == isOnline)
                    return;

                App.SetIsOnline(isOnline);
                try
                {
                    // A failure to record the offline period is reported but does not stop the
                    // event from being raised.
                    await OfflineLogHelper.TrackOfflineAsync(App.DataClient, !App.isOnline, App.empNo, DependencyResolutionManager.Resolve<IUtilitiesServiceClient>());
                }
                catch (Exception ex)
                {
                    ReportService.Report(ex);
                }

                InvokeOnMainThread(() =>
                {
                    ConnectivityChanged?.Invoke(this, e);
                });
            }
            catch (OperationCanceledException)
            { }
            catch (Exception exc)
            {
                ReportService.Report(exc);
            }
            finally
            {
                _isCheckingConnectivity = false;
                _connectivityCheckSemaphore.Release();
            }
        }

        /// <summary>
        /// `result` is a local variable shared with `TryPingAsync`. Any ping task can set it, and
        /// that stops the other tasks' retry loops and the wait loop below.
        /// </summary>
        async Task<bool> CheckOnlineStatusAsync()
        {
            var result = false;
            // Waits until any ping task has validated a response or all have finished; the others
            // keep running. The shared result is true if any task validated a response before that point.
            var pingTasks = _pingEndpointsAndValidators.Select(u => TryPingAsync(u.Key, u.Value)).ToList();
            while (!result && pingTasks.Count > 0)
            {
                pingTasks.Remove(await Task.WhenAny(pingTasks).ConfigureAwait(false));
            }
            return result;

            async Task TryPingAsync(string host, Func<string, bool> getIsValid)
            {
                var retryMax = 3;
                var retry = 3;

                // Each host gets up to four attempts, as `retry` runs 3, 2, 1, 0. The timeout is
                // computed before the decrement and doubles each time: 500, 1000, 2000, then 4000
                // ms. A response that fails validation waits that timeout before the next try. Web
                // and cancellation errors retry at once without being reported.
                while (!result && retry >= 0)
                {
                    try
                    {
                        var request = (HttpWebRequest)WebRequest.Create(host);
                        request.Timeout = 500 * (int)Math.Pow(2, (retryMax - retry));
                        retry--;
                        // `GetResponse` is synchronous, so it blocks the current thread until the
                        // response arrives or the timeout expires.
                        using (WebResponse response = request.GetResponse())
                        {
                            using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                            {
                                // At most 512 characters are read. A shorter body leaves the rest
                                // of the buffer as '\0', which `new string(buff)` keeps.
                                var buff = new char[512];
                                await streamReader.ReadBlockAsync(buff, 0, 512).ConfigureAwait(false);
                                string responseText = new string(buff);
                                result = result || getIsValid(responseText);
                                if (!result)
                                {
                                    await Task.Delay(request.Timeout).ConfigureAwait(false);
                                }
                            }
                        }
                        continue;
                    }
                    catch (Exception t) when (t is OperationCanceledException || t is WebException) { }
                    catch (Exception exc)
                    {
                        ReportService.Report(exc);
                    }
                }
            }
        }

        async void OnConnectivityChanged(object s, EventArgs e)
        {
            // The popup is updated only when the client option enables it, whichever direction the
            // state changed.
            if (Configuration.ClientOptions.IsWifiConnectivityPopupEnabled)
                await UpdateOfflineModePopup().ConfigureAwait(false);
        }

        /// <summary>
        /// Invokes an action on the main thread of the application
        /// </summary>
        /// <param name="action">Action.</param>
        public void InvokeOnMainThread(Action action)
        {
            MainThread.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// Invokes a function on the main thread of the application
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <returns></returns>
        public T InvokeOnMainThread<T>(Func<T> func)
        {
            // Running `func` directly on the main thread avoids waiting on a dispatch that could
            // only run after this call returns.
            if (MainThread.IsMainThread)
            {
                return func();
            }

            T result = default;
            // The calling thread blocks until the main thread has run `func` and signalled.
            ManualResetEvent mre = new ManualResetEvent(false);
            MainThread.BeginInvokeOnMainThread(() =>
            {
                result = func();
                mre.Set();
            });
            mre.WaitOne();
            return result;
        }

        /// <summary>
        /// Invokes an async task on the main thread of the application
        /// </summary>
        /// <returns></returns>
        public Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            return MainThread.InvokeOnMainThreadAsync(funcTask);
        }

        /// <summary>
        /// Invokes an async task on the main thread of the application
        /// </summary>
        /// <returns></returns>
        public Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            return MainThread.InvokeOnMainThreadAsync(funcTask);
        }

        private async Task UpdateOfflineModePopup()
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                // Any existing offline popup is hidden first, so it is shown again only while
                // `App.isOnline` is false and never stacks.
                await PopupService.HidePopupPagesAsync(Texts.OfflineMode);
                if (!App.isOnline)
                {
                    await PopupService.ShowPlainPopupAsync(Texts.OfflineMode, Configuration.ClientOptions.OfflineNotificationMessage).ConfigureAwait(true);
                }
            }).ConfigureAwait(false);
        }
    }
}
