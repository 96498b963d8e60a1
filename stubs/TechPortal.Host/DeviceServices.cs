// Stand-ins for the device services that the Android head (004) gives the app through DependencyService:
// what the phone would show or hand to another app is printed; dialogs are asked on the input.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Interfaces;
using Xamarin.Forms;

namespace TechPortal.Host
{
    public static class DeviceServices
    {
        /// <summary>
        /// Registers each stand-in, as the Android head registers its services. phone is the device's
        /// own number (empty when it cannot be read).
        /// </summary>
        public static void Register(string phone)
        {
            DependencyService.RegisterSingleton<IInfoService>(new InfoService(phone));
            DependencyService.Register<ABackgroundPopupService, BackgroundPopupService>();
            DependencyService.Register<IPopupServiceEx, PopupServiceEx>();
            DependencyService.Register<ISystemService, SystemService>();
            DependencyService.Register<IDeviceNotification, DeviceNotification>();
            DependencyService.Register<IEmailService, EmailService>();
            DependencyService.Register<IKeyboardService, KeyboardService>();
            DependencyService.Register<IImageService, ImageService>();
            DependencyService.Register<IUserPermissionService, UserPermissionService>();
            DependencyService.Register<IMeasureService, MeasureService>();
            DependencyService.Register<IDialer, PhoneDialer>();
            DependencyService.Register<ICardReaderServcie, CardReaderService>();
        }
    }

    public class InfoService : IInfoService
    {
        readonly string phone;

        public InfoService(string phone)
        {
            this.phone = phone ?? string.Empty;
        }

        public string DeviceTypeOS => Environment.MachineName;

        /// <summary>
        /// The package's version is the app assembly's.
        /// </summary>
        public string AppFullVersion => typeof(App).Assembly.GetName().Version.ToString(3);

        public int AppVersionCode => typeof(App).Assembly.GetName().Version.Major;

        public float DeviceScreenDensity => (float)Device.Info.ScalingFactor;

        public double DeviceScreenWidth => Device.Info.ScaledScreenSize.Width;

        public double DeviceScreenHeight => Device.Info.ScaledScreenSize.Height;

        public double DeviceStatusBarHeight => 24;

        public string OsVersion => "13";

        public string OsSdk => "33";

        public Task<string> GetDevicePhoneWithPermissionsAsync() => Task.FromResult(phone);

        public bool IsPrintingServiceInstalled(string serviceName) => true;

        public bool IsPrintingServiceEnabled(string serviceName) => true;
    }

    public class BackgroundPopupService : ABackgroundPopupService
    {
        public override void ShowAlert(string title, string message)
        {
            Device.BeginInvokeOnMainThread(async () => await Dialogs.AskAsync("alert", title, message, new[] { "OK" }));
        }

        /// <summary>
        /// The action runs when the user accepts.
        /// </summary>
        public override void ShowDialog(string title, string message, Action action, string accept, string cancel)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (await Dialogs.AskAsync("dialog", title, message, new[] { accept, cancel }) == accept)
                    action?.Invoke();
            });
        }
    }

    public class PopupServiceEx : IPopupServiceEx
    {
        /// <summary>
        /// true for positive, false for negative, null when the dialog is dismissed.
        /// </summary>
        public async Task<bool?> ShowDialog(string title, string message, string positive, string negative)
        {
            var answer = await Dialogs.AskAsync("dialog", title, message, new[] { positive, negative });
            return answer == null ? (bool?)null : answer == positive;
        }

        public Task<bool?> ShowDialog(string message, string positive, string negative) =>
            ShowDialog(NotificationMessages.DefaultPopupTitle, message, positive, negative);

        public Task<bool?> ShowDialogYesNo(string title, string message) => ShowDialog(title, message, "Yes", "No");
    }

    public class SystemService : ISystemService
    {
        public void StartIntent(string name, bool isUrl = false) => Console.WriteLine($"[device] {(isUrl ? "open" : "start")} {name}");

        public void Print(string FileName, string Uri) => Console.WriteLine($"[device] print {FileName}: {Uri}");
    }

    public class DeviceNotification : IDeviceNotification
    {
        public void SendNotification(string message) => Console.WriteLine($"[notification] {NotificationMessages.DefaultPopupTitle}: {message}");
    }

    public class EmailService : IEmailService
    {
        /// <summary>
        /// The mail app here can read the app's files where they are.
        /// </summary>
        public string PreparePrivateFileToSend(string filePath) => filePath;

        public void Send(string subject, string text, string[] recipients) => SendWithAttachment(null, null, subject, text, recipients);

        public void SendWithAttachment(string filePath, string fileMimeType, string subject, string text, string[] recipients)
        {
            Console.WriteLine($"[device] mail to {string.Join(", ", recipients)}: {subject}{(filePath == null ? "" : $" (attached {filePath}, {fileMimeType})")}");
            if (!string.IsNullOrEmpty(text))
                Console.WriteLine($"  {text}");
        }
    }

    /// <summary>
    /// The host types on a real keyboard, so no on-screen keyboard ever covers the page.
    /// </summary>
    public class KeyboardService : IKeyboardService
    {
        public bool IsKeyboardShown() => false;
    }

    public class ImageService : IImageService
    {
        /// <summary>
        /// A file within maxSize is returned as it is; a larger one is scaled down and saved as JPEG
        /// until it fits. null when it cannot be read.
        /// </summary>
        public async Task<MemoryStream> LoadImage(string pathName, long maxSize)
        {
            try
            {
                var stream = new MemoryStream();
                using (var file = File.OpenRead(pathName))
                    await file.CopyToAsync(stream);
                if (stream.Length <= maxSize)
                    return stream;

                using (var bitmap = SKBitmap.Decode(stream.ToArray()))
                {
                    var scale = Math.Sqrt((double)maxSize / stream.Length);
                    while (true)
                    {
                        var info = new SKImageInfo(Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale)));
                        using (var scaled = bitmap.Resize(info, SKFilterQuality.Medium))
                        using (var data = scaled.Encode(SKEncodedImageFormat.Jpeg, 90))
                        {
                            if (data.Size <= maxSize)
                                return new MemoryStream(data.ToArray());
                        }
                        scale *= 0.8;
                    }
                }
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
                return null;
            }
        }

        /// <summary>
        /// The Android head gets picked images back from the gallery activity; the host has no such
        /// activity, so nothing calls this.
        /// </summary>
        public void HandleMultipleImageSelection(object data)
        {
        }
    }

    /// <summary>
    /// The user of the device grants what the app asks for.
    /// </summary>
    public class UserPermissionService : IUserPermissionService
    {
        public void RequestCameraPermissions() => Console.WriteLine("[device] camera permission granted");

        public void RequestStoragePermissions() => Console.WriteLine("[device] storage permission granted");
    }

    public class MeasureService : IMeasureService
    {
        /// <summary>
        /// The width of the text in the platform's default label font (14).
        /// </summary>
        public double MeasureLabelWidth(string text)
        {
            using (var paint = new SKPaint { TextSize = 14 })
                return paint.MeasureText(text);
        }
    }

    public class PhoneDialer : IDialer
    {
        public bool Dial(string number)
        {
            Console.WriteLine($"[device] call {number}");
            return true;
        }
    }

    /// <summary>
    /// No card reader is attached to this device: opening it reports it disconnected.
    /// </summary>
    public class CardReaderService : ICardReaderServcie
    {
        public CardReaderConnections ConnectionType { get; set; }

        public bool IsConnected => false;

        public event Action<string> ConnectionStatusChanged;

        // No reader here, so no card is ever read.
        public event Action<TelnoTor.Mobile.MelleMex.Models.CCInfo> SendCardData { add { } remove { } }

        public bool OpenDevice()
        {
            Console.WriteLine($"[device] no card reader on {ConnectionType}");
            ConnectionStatusChanged?.Invoke("Disconnected");
            return false;
        }

        public void CloseDevice()
        {
        }
    }
}
