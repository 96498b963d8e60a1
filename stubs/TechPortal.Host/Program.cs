// The program that starts the app here, in place of the Android head (004's MainApplication and
// MainActivity): the stand-in platform, the device's services, then the app itself, pointed at the
// server given by --server. It runs until its input closes.
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.ViewModels;
using Xamarin.Forms;

namespace TechPortal.Host
{
    public static class Program
    {
        public const string DefaultServer = "http://127.0.0.1:5080/TechPortalGEN2/";

        /// <summary>
        /// Options: --server URL (the web service, default DefaultServer), --phone NUMBER (the
        /// device's own phone number, none by default).
        /// </summary>
        public static int Main(string[] args)
        {
            var server = DefaultServer;
            var phone = string.Empty;
            for (var i = 0; i < args.Length; i += 2)
            {
                var value = i + 1 < args.Length ? args[i + 1] : null;
                switch (value == null ? null : args[i])
                {
                    case "--server": server = value; break;
                    case "--phone": phone = value; break;
                    default:
                        Console.Error.WriteLine("usage: TechPortal.Host [--server URL] [--phone NUMBER]");
                        return 2;
                }
            }

            // The phone's log: what the app and its stand-ins write to the debug output (the errors
            // reported to AppCenter among them) goes to the standard error.
            System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(Console.Error));
            System.Diagnostics.Trace.AutoFlush = true;
            var stdin = Console.In;
            var looper = new Looper();
            var screen = new Screen();
            var input = new Input(looper, screen.Touch);
            Console.SetIn(new AnswerReader(input));

            looper.Post(() => Start(looper, screen, input, server, phone));
            input.Run(stdin);
            return 0;
        }

        /// <summary>
        /// On the main thread, what the phone does at launch: MainApplication starts Shiny with the
        /// app's startup; the device services are there; then the activity is made.
        /// </summary>
        public static void Start(Looper looper, Screen screen, Input input, string server, string phone)
        {
            Dialogs.Init(input);
            DeviceServices.Register(phone);
            Shiny.ShinyHost.Init(new TechPortalBackgroundJobStartup(), services => { });

            CreateActivity(looper, server);
            screen.Start(looper);
        }

        /// <summary>
        /// MainActivity's part: Forms is inited, the app is loaded, the device's phone number read, the
        /// app started, and its window has the focus. When the app asks for it (a new theme or
        /// language) the activity is made again, which loads a new app.
        /// </summary>
        static void CreateActivity(Looper looper, string server)
        {
            AndroidPlatformServices.Init(looper);
            App.IsInitalizedFormsContainer = true;

            MessagingCenter.Subscribe<RecreateAndroidActivityMessage>(typeof(Program), "RecreateAndroidActivityMessage", async sender =>
            {
                MessagingCenter.Unsubscribe<RecreateAndroidActivityMessage>(typeof(Program), "RecreateAndroidActivityMessage");
                await Task.Delay(200);
                CreateActivity(looper, server);
            });

            var app = new App();

            // The device's own number is read as the app starts; it also fills the login page's
            // user name when that page is shown by then.
            _ = DevicePhoneHelper.GetDevicePhoneWithPermissionsAsync(number =>
            {
                App.DevicePhone = number;

                if (App.CurrentViewModel is LoginViewModel loginViewModel)
                    Device.BeginInvokeOnMainThread(() => loginViewModel.UserName = number);
            });

            // The app's environment, with its address moved to the server given.
            var environment = EnvironmentService.EnvironmentSettings;
            environment.Url = server;
            EnvironmentService.SetEnvironment(environment);

            app.SendStart();
            App.WindowIsFocused = true;
        }
    }
}
