/*
 * Drives the app's More-tab screens and start-up through the shared Phone, much as a user would.
 * View models are made by ViewFactory on the main thread, and their commands are run there.
 * Results are then checked by polling the phone's printed output, the local data client or the
 * server clients. Most tests log in first and restore what they change, such as settings,
 * appointments or the logged-in technician, because the Phone, App and registered services are
 * shared by every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TechPortal.Common.Enums;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI.SendImage;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Repositories;
using TelnoTor.Mobile.MelleMex.Repositories.Base;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.More;
using TelnoTor.Mobile.MelleMex.ViewModels.More.Settings;
using TelnoTor.Mobile.MelleMex.ViewModels.More.Settings.About;
using TelnoTor.Mobile.MelleMex.ViewModels.SendImage;
using Xamarin.Forms;
using Xunit;

namespace TechPortal.Tests
{
    /// <summary>
    /// The More tab's entries, log out and the options applied at start, as the app opens them.
    /// </summary>
    public class MoreTabTests
    {
        /// <summary>
        /// One Phone instance is shared, so app state carries over between tests and each test sets
        /// up what it needs.
        /// </summary>
        readonly Phone phone = Phone.Instance;

        /// <summary>The view model as the More tab opens it (its GoToActionCommand hands on its techJob, null).</summary>
        T Open<T>(params object[] args) => phone.OnMain(() => (T)(object)ViewFactory.CreateViewModel(typeof(T), args));

        /// <summary>Reads from the server until the read is done (or ten seconds pass).</summary>
        static async Task<bool> Until<T>(Func<Task<T>> read, Func<T, bool> done)
        {
            // 50 tries with 200 ms between them gives about ten seconds of waiting, plus the time
            // the reads take.
            for (var i = 0; i < 50; i++)
            {
                if (done(await read()))
                    return true;
                await Task.Delay(200);
            }
            return false;
        }

        /// <summary>
        /// Splitting on the text gives one more piece than it has occurrences: "a X b X" split on
        /// "X" is 3 pieces for 2 alerts. Only the change in this count matters to callers.
        /// </summary>
        int Count(string printed) => phone.Printed.Split(printed).Length;

        /// <summary>Touches the app and answers the alert it brings up (its title printed), with a button's number.</summary>
        void Answer(string title, string answer, Action touch)
        {
            // The count is taken before the touch, so an earlier alert with the same title cannot
            // satisfy the wait.
            var seen = Count(title);
            phone.OnMain(() => { touch(); return 0; });
            // WaitFor needs a non-null result to finish, so "" stands for "a new alert was
            // printed".
            Assert.NotNull(phone.WaitFor(() => Count(title) > seen ? "" : null));
            // The answer is a button's number, typed once the alert is up.
            phone.Type(answer);
        }

        /// <summary>The More tab of the home page; with none shown, the technician logs in on the login page first.</summary>
        MoreViewModel MoreTab(string phoneNo, string pin)
        {
            // A home page means someone is already logged in, and the More tab is reached
            // directly.
            if (phone.OnMain(() => App.HomePage) == null)
            {
                var login = phone.WaitFor(() => Application.Current.MainPage.Navigation.NavigationStack.OfType<LoginPage>().LastOrDefault());
                var viewModel = phone.OnMain(() => (LoginViewModel)login.BindingContext);
                // The login command is run again only when the screen is not busy and no home page
                // exists yet, so a slow attempt is not doubled. A failed attempt is retried until
                // the home page appears.
                phone.WaitFor(() =>
                {
                    if (!viewModel.IsBusy && App.HomePage == null)
                    {
                        (viewModel.UserName, viewModel.Password) = (phoneNo, pin);
                        viewModel.LoginCommand.Execute(null);
                    }
                    return App.HomePage;
                });
            }
            // The More tab is the home page's last child, a NavigationPage whose root page is
            // bound to the MoreViewModel.
            return phone.OnMain(() => (MoreViewModel)((NavigationPage)App.HomePage.Children.Last()).RootPage.BindingContext);
        }

        [Fact]
        public async Task AddImage_OpenedWithoutAJob_SendsAnImageForTheJobNumberTyped()
        {
            await phone.LogInAs("5550101002", "5678");
            // A null argument opens the screen with no job, so a job number must be typed.
            var addImage = Open<SendImageViewModel>((object)null);
            Assert.True(addImage.ShouldEnterJobNo);
            // A tap is turned away while the screen is busy, and the stored categories show before its load clears that.
            Assert.NotNull(phone.WaitFor(() => addImage.IsBusy ? null : addImage.Categories?.FirstOrDefault()));
            phone.OnMain(() =>
            {
                // The typed job number must pass the view model's own check before sending.
                addImage.JobNoString = "5008";
                Assert.True(addImage.JobNoIsValid);
                addImage.ImagesSource.Insert(0, new StringImageSource("more-tab.png", "TW9yZSB0YWI=", "more-tab.png")
                    { Category = addImage.Categories.First(), Comments = "from the More tab" });
                addImage.SendImagesCommand.Execute(null);
                return 0;
            });

            var documents = DependencyResolutionManager.Resolve<IJobDocumentService>();
            // The send has succeeded only once the server returns a picture for job 5008 with the
            // same file name.
            Assert.True(await Until(() => documents.DownloadFile(5008, TechDocCode.Picture), image => image?.FileName == "more-tab.png"));
        }

        [Fact]
        public async Task CreateJob_FindsTheCustomerAndCreatesAJobReadBackFromTheServer()
        {
            await phone.LogInAs("5550101001", "1234");
            Assert.True(App.Tech.CanCreateJobs);
            await OfflineSyncAccess.SyncItems();
            // The start time limits the job messages counted to those this test caused.
            var start = DateTime.Now;

            // An unassigned job first (the app keeps a "created" message for it), then an assigned one.
            Assert.True(await CreateJob(false, async () => (await CreatedJobNos(start)).Count > 0));
            var jobs = DependencyResolutionManager.Resolve<IJobServiceClient>();
            // An assigned job is found by reading today's jobs back from the server, matched on
            // site, request and a number above 5010.
            Assert.True(await CreateJob(true, async () => (await jobs.GetJobsByDate(DateTime.Today))
                .Any(j => j.JobNo > 5010 && j.Sitename == "Maple Street Bakery" && j.JobRequestDescription == "Trouble call")));
            // Each job created has a number of its own.
            Assert.True(await Until(() => CreatedJobNos(start), created => created.Count > 1 && created.Distinct().Count() == created.Count));
            // Logs back in as the technician the other tests use.
            Assert.True(await Phone.LogIn("5550101002", "5678"));
        }

        /// <summary>
        /// Duplicates are kept so the distinct check can catch two jobs given the same number.
        /// </summary>
        async Task<List<int>> CreatedJobNos(DateTime since) =>
            (await App.DataClient.Get<JobMessage>(m => m.Status == "Open" && m.DateReceived >= since)).Select(m => m.JobNo).ToList();

        /// <summary>Create job for the Maple Street Bakery's trouble call; Create job is tapped until the job is read back.</summary>
        async Task<bool> CreateJob(bool assign, Func<Task<bool>> created)
        {
            var createJob = Open<CreateJobViewModel>((object)null);
            // Searching is only open when no job was passed in.
            Assert.True(createJob.SearchIsAllowed);
            phone.OnMain(() => { createJob.SearchCommand.Execute("Maple"); return 0; });
            // The request list depends on the search finding a system, so all four conditions must
            // hold before a request is picked.
            Assert.NotNull(phone.WaitFor(() => createJob.IsSearchDone && !createJob.IsBusy && createJob.SelectedSystem != null && createJob.JobRequests?.Count > 0 ? "" : null));
            phone.OnMain(() =>
            {
                createJob.SelectedJobRequest = createJob.JobRequests.First(r => r.Description == "Trouble call");
                createJob.Comments = "Keypad beeps at the back door";
                createJob.AssignJob = assign;
                // The unassigned comment is set only for a job left unassigned and cleared for an
                // assigned one.
                createJob.UnassignedComments = assign ? null : "No technician free today";
                return 0;
            });

            // A tap is turned away while the search's busy flags clear, so it is tapped until the job is there.
            return await Until(async () =>
            {
                phone.OnMain(() => { createJob.CreateJobCommand.Execute(null); return 0; });
                return await created();
            }, done => done);
        }

        [Fact]
        public void LogOut_LeavesTheLoginPageAloneAndTheNextTechnicianSeesOnlyTheirJobs()
        {
            phone.WaitForStart();
            // Logs in as the first technician if no one is logged in yet.
            var more = MoreTab("5550101001", "1234");
            // Button "1" confirms the log-out alert.
            Answer("[alert] Log out", "1", () => more.LogOutCommand.Execute(null));

            // After log-out, the login page must be the only page on the stack, with no second
            // login page pushed on top.
            Assert.NotNull(phone.WaitFor(() => App.HomePage == null && Application.Current.MainPage.Navigation.NavigationStack.Single() is LoginPage ? "" : null));
            more = MoreTab("5550101002", "5678");
            // Waits until the jobs page is on top and its list has loaded, then takes that list.
            var jobs = phone.WaitFor(() => phone.TopPage is TechJobsPage page && ((TechJobsViewModel)page.BindingContext).Jobs?.Count > 0 ? ((TechJobsViewModel)page.BindingContext).Jobs : null);
            // Every job shown must belong to employee 102, so no jobs are left over from the
            // previous technician.
            Assert.All(jobs.OfType<TechJobModel>(), job => Assert.Equal(102, job.EmpNo));

            // Back to the login page, where the other tests start.
            Answer("[alert] Log out", "1", () => more.LogOutCommand.Execute(null));
            Assert.NotNull(phone.WaitFor(() => App.HomePage == null ? "" : null));
        }

        [Fact]
        public async Task AtStart_TheLastTechniciansSessionHoursDecideTheSavedLogin()
        {
            phone.WaitForStart();
            // Logs out up to ten times until no active login remains, so the saved login checked
            // below is this test's own.
            for (var tries = 0; tries < 10 && await App.DataClient.GetActiveLoginAsync() != null; tries++)
                await LoginHelper.LogOutAsync(App.DataClient, DependencyResolutionManager.Resolve<IAppService>());
            Assert.True(await Phone.LogIn("5550101002", "5678"));
            var lastLogin = await App.DataClient.GetActiveLoginAsync();
            // Nine hours back is past the eight session hours asserted below, so the saved login
            // is stale.
            lastLogin.ManualLastLogin = DateTime.Now.AddHours(-9);
            await App.DataClient.Save(lastLogin);

            // Resets the option first, so the eight hours come from the start-up and not from an
            // earlier test.
            Configuration.ClientOptions.ActiveSessionHours = ClientOptionHelper.ActiveSessionHoursDefault;
            // The start-up ignores the stale login and offers the login screen.
            Assert.IsType<LoginViewModel>(phone.OnMain(ApplicationStateService.GetStartupViewModel));
            Assert.Equal(8, Configuration.ClientOptions.ActiveSessionHours);
        }

        [Fact]
        public async Task AppointmentsSetting_IsEachTechniciansOwn()
        {
            phone.WaitForStart();
            var setting = DependencyService.Resolve<IUpcomingAppointmentsNotificationsEnablingRepository>();
            Assert.True(await Phone.LogIn("5550101002", "5678"));
            // Turns the setting off for employee 102 only.
            await setting.ChangeShowPermissionAsync(false);

            Assert.True(await Phone.LogIn("5550101001", "1234"));
            // The other technician still sees the setting on, so it is not shared between
            // technicians.
            Assert.True(setting.AreUpcomingNotificationsAllowedToShow);
            Assert.True(await Phone.LogIn("5550101002", "5678"));
            Assert.False(setting.AreUpcomingNotificationsAllowedToShow);
            // Turns the setting back on for the tests that follow.
            await setting.ChangeShowPermissionAsync(true);
        }

        [Fact]
        public async Task AppointmentsSetting_AStoredOffIsShownOnANewStart()
        {
            await phone.LogInAs("5550101002", "5678");
            await DependencyService.Resolve<IUpcomingAppointmentsNotificationsEnablingRepository>().ChangeShowPermissionAsync(false);
            try
            {
                // A new theme or language makes a new App, which registers the repository anew.
                DependencyService.Register<IUpcomingAppointmentsNotificationsEnablingRepository, UpcomingAppointmentsNotificationsEnablingRepository>();
                // The new registration gives a fresh repository, so the switch can only read off
                // from the stored setting.
                Assert.False(Open<AppointmentsSettingsViewModel>().SwitchOn);
            }
            finally
            {
                await DependencyService.Resolve<IUpcomingAppointmentsNotificationsEnablingRepository>().ChangeShowPermissionAsync(true);
            }
        }

        [Fact]
        public async Task AppointmentsSetting_OffAfterAThemeChange_NoReminderShows()
        {
            await phone.LogInAs("5550101002", "5678");
            await AppointmentHelper.CheckForUpcomingAppointmentAsync(); // the reminder service of the process, made before
            // A time-off appointment for the logged-in technician, starting 20.5 minutes from now.
            var appointment = new TimeOffAppointmentModel { EmpNo = App.empNo, TimeOffType = "Training", TimeOffStart = DateTime.Now.AddMinutes(20.5), TimeOffEnd = DateTime.Now.AddHours(1) };
            await App.DataClient.Save(appointment);
            try
            {
                // A new theme or language makes a new App, which registers the repository anew.
                DependencyService.Register<IUpcomingAppointmentsNotificationsEnablingRepository, UpcomingAppointmentsNotificationsEnablingRepository>();
                // Switched off through the newly registered repository, as the settings screen
                // would do after the app restarts.
                Open<AppointmentsSettingsViewModel>().SwitchOn = false;
                var reminders = Count("Training starts in");
                // The reminder check runs on the main thread, and its task is discarded.
                _ = phone.OnMain(AppointmentHelper.RemindAboutUpcomingAppointmentAsync);
                // The given limit makes WaitFor return null when no new reminder text is printed
                // in time, which is what the test expects.
                Assert.Null(phone.WaitFor(() => Count("Training starts in") > reminders ? "" : null, 5));
            }
            finally
            {
                // Cleanup deletes the appointment and turns the setting back on, even when an
                // assertion fails.
                await App.DataClient.Delete<TimeOffAppointmentModel>(appointment.Id);
                await DependencyService.Resolve<IUpcomingAppointmentsNotificationsEnablingRepository>().ChangeShowPermissionAsync(true);
            }
        }

        [Fact]
        public async Task SendLocalData_MailsTheDatabaseFile()
        {
            await phone.LogInAs("5550101002", "5678");
            var sendLocalData = Open<SendLocalDataViewModel>();
            phone.OnMain(() => { sendLocalData.Text = "Jobs list was slow"; sendLocalData.SaveCommand.Execute(null); return 0; });

            // The printed mail must list the database file's full path among its attachments.
            var attached = $"(attached {FileHelper.GetFullDatabasePath()},";
            Assert.NotNull(phone.WaitFor(() => phone.Printed.Contains(attached) ? "" : null));
            Assert.True(File.Exists(FileHelper.GetFullDatabasePath()));
        }

        [Fact]
        public async Task VendorSupportLinks_APhoneLinkIsDialled()
        {
            await phone.LogInAs("5550101002", "5678");
            var links = Open<VendorSupportLinksViewModel>();
            // Waits for the links to load, then picks the one whose action is this phone number.
            var phoneLink = phone.WaitFor(() => links.VendorSupportLinks?.FirstOrDefault(l => l.Action.ActionValue == "5550107001"));

            Answer("[alert] Dial number", "1", () => links.SelectItemCommand.Execute(phoneLink));
            // The dial is confirmed by the device's printed call line, not by the view model.
            Assert.NotNull(phone.WaitFor(() => phone.Printed.Contains("[device] call 5550107001") ? "" : null));
        }

        [Fact]
        public void About_ALongPressOnTheVersionShowsTheAvailableVersion()
        {
            phone.WaitForStart();
            // The page is wrapped in a NavigationPage so that its navigation can push the version
            // page.
            var about = phone.OnMain(() => (AboutViewModel)new NavigationPage(ViewFactory.CreatePage<AboutViewModel>()).CurrentPage.BindingContext);

            // What the long press on the current version runs.
            phone.OnMain(() => { about.HidenShowNewAppVersionInfoCommand.Execute(null); return 0; });
            // Waits until the page on top of the stack is the available-version page.
            var available = phone.WaitFor(() => about.contentPage.Navigation.NavigationStack.Last().BindingContext as AppAvailableVersionInfoViewModel);
            Assert.True(available.IsNoData);
            // With no version data, the update button is still shown.
            Assert.True(available.ShowUpdateButton);
        }
    }
}
