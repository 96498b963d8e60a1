using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using TechPortal.Host;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TechPortal.Tests
{
    /// <summary>
    /// One phone for the whole run, as the host starts it: its own home folder (database and settings),
    /// the server stand-in on a free loopback port, and the app started on the host's main thread.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        public static readonly Phone Instance = new Phone();

        readonly Process server;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        readonly Input input;

        /// <summary>The log-in the login page makes, for a technician's phone and PIN.</summary>
        public static Task<bool> LogIn(string phoneNo, string pin) => LoginHelper.LoginUserByPhoneAsync(phoneNo, pin, App.DataClient,
            DependencyResolutionManager.Resolve<ILoginServiceClient>(), DependencyResolutionManager.Resolve<IAppService>(),
            DependencyService.Get<IInfoService>(), false);

        public string ServerUrl { get; }
        public Looper Looper { get; } = new Looper();
        readonly StringWriter printed = new StringWriter();

        /// <summary>What the host has printed so far (it is also written to the test's output).</summary>
        public string Printed
        {
            get { lock (printed) return printed.ToString(); }
        }

        Phone()
        {
            var home = Path.Combine(Path.GetTempPath(), "techportal-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);

            var testDir = AppContext.BaseDirectory;
            var serverDll = Path.GetFullPath(Path.Combine(testDir, "..", "..", "..", "..", "..", "stubs", "TechPortal.Server", "bin",
                new DirectoryInfo(testDir.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name, "net10.0", "TechPortal.Server.dll"));
            server = Process.Start(new ProcessStartInfo("dotnet", $"\"{serverDll}\" --urls http://127.0.0.1:0")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(serverDll)
            });
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("Now listening on:")) { }
            ServerUrl = line.Substring(line.IndexOf("http", StringComparison.Ordinal)).Trim() + "/TechPortalGEN2/";
            Task.Run(() => server.StandardOutput.ReadToEnd());
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Dispose();

            Console.SetOut(new Tee(Console.Out, printed));
            var screen = new Screen();
            input = new Input(Looper, screen.Touch);
            new Thread(() => input.Run(new LineReader(lines))) { IsBackground = true }.Start();
            // Technician 101's "Time card not approved" reminder shows once a run, as the jobs page appears with the home
            // page on the stack: after a log-in on the login page, or when a test closes its screens over that page, and
            // then during the next test, whose typed answer it takes. The phone starts with it shown; AppTests brings it up
            // on its log-in and answers it there.
            ApplicationStateService.IsTimeCardShouldApproveReminderShowed = true;
            Looper.Send(_ =>
            {
                TechPortal.Host.Program.Start(Looper, screen, input, ServerUrl, string.Empty);
            }, null);
        }

        /// <summary>A line typed on the phone: it answers a waiting dialog, or touches the page.</summary>
        public void Type(string line) => lines.Add(line);

        /// <summary>How long the main thread is given for work handed to it, or for a task begun there.</summary>
        static readonly TimeSpan MainThreadLimit = TimeSpan.FromMinutes(1);

        /// <summary>Work that the main thread did not finish within the limit; until it has, no more is handed on.</summary>
        ManualResetEventSlim stuck;

        /// <summary>
        /// Runs the work on the main thread and waits for it, for the limit at most: a main thread that does not come back
        /// fails the test, and each later one at once, so that no run waits on it for ever.
        /// </summary>
        public T OnMain<T>(Func<T> work)
        {
            if (Looper.IsCurrent)
                return work();
            if (stuck != null && !stuck.IsSet)
                throw new TimeoutException("The main thread has not finished the work an earlier test gave it.");
            T result = default;
            Exception fault = null;
            var done = new ManualResetEventSlim();
            Looper.Post(() =>
            {
                try { result = work(); }
                catch (Exception ex) { fault = ex; }
                finally { done.Set(); }
            });
            if (!done.Wait(MainThreadLimit))
            {
                stuck = done;
                throw new TimeoutException($"The main thread did not finish the work in {MainThreadLimit}.");
            }
            if (fault != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(fault).Throw();
            return result;
        }

        /// <summary>Begins the task on the main thread and waits for its end, for the limit at most.</summary>
        public async Task OnMain(Func<Task> work) => await Within(OnMain<Task>(work));

        /// <summary>Begins the task on the main thread and waits for its result, for the limit at most.</summary>
        public async Task<T> OnMain<T>(Func<Task<T>> work)
        {
            var task = OnMain<Task<T>>(work);
            await Within(task);
            return await task;
        }

        /// <summary>The task's end, awaited for the limit at most.</summary>
        static async Task Within(Task task)
        {
            if (await Task.WhenAny(task, Task.Delay(MainThreadLimit)) != task)
                throw new TimeoutException($"The task begun on the main thread did not end in {MainThreadLimit}.");
            await task;
        }

        /// <summary>The page on top: the last modal, else the last page of the main stack (a tabbed page's current tab).</summary>
        public Page TopPage => OnMain(() =>
        {
            var navigation = Application.Current.MainPage.Navigation;
            var page = navigation.ModalStack.LastOrDefault() ?? navigation.NavigationStack.LastOrDefault();
            while (page is MultiPage<Page> tabs && tabs.CurrentPage != null)
                page = tabs.CurrentPage;
            while (page is NavigationPage nav)
                page = nav.CurrentPage;
            return page;
        });

        public T WaitFor<T>(Func<T> probe, int seconds = 30) where T : class
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until)
            {
                var found = OnMain(() => { try { return probe(); } catch (NullReferenceException) { return null; } });
                if (found != null)
                    return found;
                Thread.Sleep(100);
            }
            return null;
        }

        public TPage WaitForPage<TPage>(int seconds = 30) where TPage : Page => WaitFor(Stacked<TPage>, seconds);

        static TPage Stacked<TPage>() where TPage : Page => Application.Current.MainPage.Navigation.NavigationStack
            .Concat(Application.Current.MainPage.Navigation.ModalStack)
            .SelectMany(p => p is MultiPage<Page> tabs ? tabs.Children.Prepend(p) : new[] { p })
            .OfType<TPage>().LastOrDefault();

        /// <summary>
        /// The app started: it has shown its login page (a test may since have left another page on top, such as
        /// the root a sent work order goes back to), and no dialog waits for a line.
        /// </summary>
        public void WaitForStart()
        {
            WaitFor(() => Printed.Contains("== LoginPage") ? "" : null);
            // A dialog that an earlier test left waiting is dismissed with an empty line, so that this test's lines answer its own.
            for (var tries = 0; tries < 10 && input.Waiting > 0; tries++)
            {
                Type("");
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// The technician logged in once the app has started, as the login page logs in, and the messages that
        /// pop up after a log-in closed with the back button, as the technician would.
        /// </summary>
        public async Task LogInAs(string phoneNo, string pin)
        {
            WaitForStart();
            Assert.True(await LogIn(phoneNo, pin));
            for (var tries = 0; tries < 60 && OnMain(() => PopupNavigation.Instance.PopupStack.Count) > 0; tries++)
            {
                Type("back");
                Thread.Sleep(500);
            }
            Assert.Equal(0, OnMain(() => PopupNavigation.Instance.PopupStack.Count));
        }

        /// <summary>Touches until the touch has done its work: a touch is turned away while the screen is busy.</summary>
        public void TouchUntil(Action touch, Func<bool> done) => Assert.NotNull(WaitFor(() =>
        {
            if (done()) return "";
            touch();
            return null;
        }));

        /// <summary>Touches until the view model's screen is on top, then waits for it as Shown does.</summary>
        public T Show<T>(Action touch, Func<T, bool> ready = null) where T : BaseViewModel
        {
            var mark = Printed.Length;
            TouchUntil(touch, () => TopPage.BindingContext is T);
            return Shown(mark, ready);
        }

        /// <summary>
        /// The view model's screen once it is on top, not busy, ready and printed after the mark (it came to the top),
        /// and a little after: the screen that opened it takes no other push until 2 s after it appeared.
        /// </summary>
        public T Shown<T>(int mark, Func<T, bool> ready = null, int seconds = 30) where T : BaseViewModel
        {
            var shown = WaitFor(() => TopPage.BindingContext is T vm && !vm.IsBusy && (ready?.Invoke(vm) ?? true)
                && Printed.IndexOf("== " + TopPage.GetType().Name, mark, StringComparison.Ordinal) >= 0 ? vm : null, seconds);
            if (shown != null)
                Thread.Sleep(2100);
            return shown;
        }

        public void Dispose()
        {
            lines.CompleteAdding();
            try { server.Kill(); } catch (InvalidOperationException) { }
        }

        sealed class Tee : TextWriter
        {
            readonly TextWriter console;
            readonly StringWriter copy;
            public Tee(TextWriter console, StringWriter copy) { this.console = console; this.copy = copy; }
            public override System.Text.Encoding Encoding => console.Encoding;
            public override void Write(char value)
            {
                lock (copy) copy.Write(value);
                console.Write(value);
            }
        }

        sealed class LineReader : TextReader
        {
            readonly BlockingCollection<string> source;
            public LineReader(BlockingCollection<string> source) => this.source = source;
            public override string ReadLine() => source.TryTake(out var line, Timeout.Infinite) ? line : null;
        }
    }
}
