// Stand-in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android): what Forms.Init
// sets up on the phone, without any renderer. The screen is a 1080 x 1920 phone at density 3.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TechPortal.Host
{
    public class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly Looper looper;

        public AndroidPlatformServices(Looper looper)
        {
            this.looper = looper;
        }

        /// <summary>
        /// What Forms.Init does before the app is made: the platform, the screen, the idiom and the
        /// system styles.
        /// </summary>
        public static void Init(Looper looper)
        {
            Device.PlatformServices = new AndroidPlatformServices(looper);
            Device.Info = new AndroidDeviceInfo();
            // The idiom is fixed to Phone. Forms.Init on Android picks Tablet when the smallest
            // screen width is 600 dp or more.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new AndroidSystemResourcesProvider());
        }

        public bool IsInvokeRequired => !looper.IsCurrent;

        /// <summary>
        /// This is always Light here. On Android, Xamarin.Forms reports the device's dark or light
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => looper.Post(action);

        public Ticker CreateTicker() => new AndroidTicker(looper);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Android's sizes, in scaled pixels.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 18;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        /// <summary>
        /// This only writes the address to the console. The Android platform starts an activity
        /// that opens the URI.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[device] open {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback) => looper.StartTimer(interval, callback);

        public void QuitApplication()
        {
            Console.WriteLine("[device] the app quits");
            Environment.Exit(0);
        }

        /// <summary>
        /// With no native view to measure, a text is taken as half its font size wide per letter and
        /// one line high; other views as 40 x 40.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14;
            switch (view)
            {
                case Label label:
                    text = label.Text ?? label.FormattedText?.ToString();
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    break;
                case Entry entry:
                    text = entry.Text ?? entry.Placeholder;
                    fontSize = entry.FontSize;
                    break;
            }

            if (text == null)
                return new SizeRequest(new Size(40, 40));

            var width = Math.Min(text.Length * fontSize / 2, double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint);
            var lines = width > 0 ? Math.Ceiling(text.Length * fontSize / 2 / width) : 1;
            return new SizeRequest(new Size(width, Math.Max(1, lines) * fontSize * 1.4));
        }
    }

    public class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>
    /// The platform's named styles: none are set here, so the app's own styles apply.
    /// </summary>
    public class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Animation frames, about 60 a second, on the main thread.
    /// </summary>
    public class AndroidTicker : Ticker
    {
        readonly Looper looper;
        Timer timer;

        public AndroidTicker(Looper looper)
        {
            this.looper = looper;
        }

        protected override void EnableTimer()
        {
            timer = new Timer(_ => looper.Post(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>
    /// The app's private storage, a folder of this machine's local application data.
    /// </summary>
    public class AppStorage : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TechPortal.Host");

        static string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
