/*
 * Boots the mobile app and keeps process-wide state that pages and view models read through static
 * members. The constructor starts creating the local SQLite client on a background task. It then
 * sets the environment, language and object maps, registers page and view-model pairs with
 * ViewFactory along with a few services, applies styles and shows the startup page. The lifecycle
 * overrides keep IsActive in step with the app state, start App Center, and schedule or cancel a
 * periodic Shiny job named TechPortalBackgroundJob; on resume they can also trim and compact the
 * database. RestoreTech loads the signed-in technician into Tech, applies that technician's client
 * options and re-runs the punch-out registration that depends on them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Fusillade;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using static TelnoTor.Mobile.MelleMex.Configuration;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Repositories;
using TelnoTor.Mobile.MelleMex.Repositories.Base;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Inventory;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.Job.Coc;
using TelnoTor.Mobile.MelleMex.ViewModels.Job.CreateJob;
using TelnoTor.Mobile.MelleMex.ViewModels.JobParts;
using TelnoTor.Mobile.MelleMex.ViewModels.JobStatus;
using TelnoTor.Mobile.MelleMex.ViewModels.Job.SiteNotes;
using TelnoTor.Mobile.MelleMex.ViewModels.More;
using TelnoTor.Mobile.MelleMex.ViewModels.More.Settings;
using TelnoTor.Mobile.MelleMex.ViewModels.More.Settings.About;
using TelnoTor.Mobile.MelleMex.ViewModels.Notifications;
using TelnoTor.Mobile.MelleMex.ViewModels.SendImage;
using TelnoTor.Mobile.MelleMex.ViewModels.Payments;
using TelnoTor.Mobile.MelleMex.ViewModels.Systems;
using TelnoTor.Mobile.MelleMex.ViewModels.Tests;
using TelnoTor.Mobile.MelleMex.ViewModels.TimeCard;
using TelnoTor.Mobile.MelleMex.ViewModels.CsNo;
using TelnoTor.Mobile.MelleMex.ViewModels.Print;
using TelnoTor.Mobile.MelleMex.ViewModels.Environment;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Pages.CsNo;
using TelnoTor.Mobile.MelleMex.Pages.Inventory;
using TelnoTor.Mobile.MelleMex.Pages.JobParts;
using TelnoTor.Mobile.MelleMex.Pages.JobStatus;
using TelnoTor.Mobile.MelleMex.Pages.Job;
using TelnoTor.Mobile.MelleMex.Pages.Job.CreateJob;
using TelnoTor.Mobile.MelleMex.Pages.Systems;
using TelnoTor.Mobile.MelleMex.Pages.SendImage;
using TelnoTor.Mobile.MelleMex.Pages.Payments;
using TelnoTor.Mobile.MelleMex.Pages.Job.SiteNotes;
using TelnoTor.Mobile.MelleMex.Pages.More;
using TelnoTor.Mobile.MelleMex.Pages.More.Settings;
using TelnoTor.Mobile.MelleMex.Pages.Notifications;
using TelnoTor.Mobile.MelleMex.Pages.More.Settings.About;
using TelnoTor.Mobile.MelleMex.Pages.Print;
using TelnoTor.Mobile.MelleMex.Pages.Tests;
using TelnoTor.Mobile.MelleMex.Pages.TestSupport;
using TelnoTor.Mobile.MelleMex.Pages.TimeCard;
using TelnoTor.Mobile.MelleMex.Pages.Environment;


namespace TelnoTor.Mobile.MelleMex
{
    public class App : Application
    {
        /// <summary>
        /// Set to true in OnStart and OnResume and to false in OnSleep. Each override sets it
        /// before awaiting the job calls, so the flag already shows the new state while those calls
        /// run.
        /// </summary>
        public static bool IsActive;

        public static string DevicePhone { get; set; } = "DevicePhone";
        private BackgroundSyncService _syncService;
        private static IXamarinEssentialsService _essentialsService = null;


        /// <summary>
        /// Because this is async void, the platform does not wait for it. App Center starts first,
        /// then the sync service is resolved, then the job is scheduled. An exception in any step
        /// skips the steps after it and is passed to ReportService instead of escaping.
        /// </summary>
        protected override async void OnStart()
        {
            try
            {
                // Handle when your app starts
                base.OnStart();

                IsActive = true;
                InitAppCenter();
                InitializeBackgroudSync();
                // ConfigureAwait(false) lets the rest of the method, including the catch, resume
                // on a thread other than the UI thread.
                await StartBackgroundJobAsync().ConfigureAwait(false);
            } catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        /// <summary>
        /// Cancels the job whatever IsTechPortalBackgroundJobEnabled says, so this runs even when
        /// the start path never scheduled anything.
        /// </summary>
        protected override async void OnSleep()
        {
            try
            {
                // Handle when your app sleeps

                base.OnSleep();

                IsActive = false;

                await StopBackgroundJobAsync().ConfigureAwait(false);
            } catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        /// <summary>
        /// The job restart, the deletion and the compaction each have their own try block. A failed
        /// restart still lets the maintenance run, and a failed deletion still lets the compaction
        /// run.
        /// </summary>
        protected override async void OnResume()
        {
            try
            {
                // Handle when your app resumes
                base.OnResume();

                IsActive = true;

                await StartBackgroundJobAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }

            // Old sent items are deleted before compaction, so the compaction runs on the database
            // after those rows are gone. Nothing here runs when the client option is off.
            if (ClientOptions.IsDatabaseCompactEnabled)
            {
                try
                {
                    await DataClient.DeleteOldSentItemsAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    ReportService.Report(ex);
                }

                try
                {
                    await DataClient.CompactDatabaseAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    ReportService.Report(ex);
                }
            }
        }

        /// <summary>
        /// Returns without scheduling when the client option is off.
        /// </summary>
        private async Task StartBackgroundJobAsync()
        {
            if (!ClientOptions.IsTechPortalBackgroundJobEnabled)
            {
                return;
            }

            await RegisterJobToBackgroundQueue().ConfigureAwait(false);
        }

        private async Task StopBackgroundJobAsync()
        {
            // The job name must match the identifier used in RegisterJobToBackgroundQueue, or this
            // call would not cancel the scheduled job.
            await Shiny.ShinyHost.Resolve<Shiny.Jobs.IJobManager>().Cancel("TechPortalBackgroundJob");
        }

        /// <summary>
        /// The constructor assigns this from a Task.Run that it does not await, so code that runs
        /// right after construction can still find it null.
        /// </summary>
        public static SQLiteClient DataClient { get; set; }

        /// <summary>
        /// Runs four steps in order: reset the speculative cache limit, load the technician by
        /// employee number, copy its ClientOptions into the global options, then register the
        /// punch-out page, which reads TimeCardsSystem from those options. The lookup must return a
        /// technician, because its ClientOptions are read straight away.
        /// </summary>
        public static async Task RestoreTech(int employeeNo)
        {
            // Resets Fusillade's speculative-request limit each time a technician is restored.
            NetCache.Speculative.ResetLimit(52428800);

            Tech = await DataClient.GetTechByEmpNo(employeeNo).ConfigureAwait(false);

            ClientOptionHelper.InitClientOptions(Tech.ClientOptions);

            RegisterPunchOutPage();
        }

        /// <summary>
        /// Keeps the model that DataClient.SetTech returns, not the argument passed in.
        /// </summary>
        public static async Task SetTech(TechnicianModel technicianModel)
        {
            Tech = await DataClient.SetTech(technicianModel).ConfigureAwait(false);
        }

        public static void ResetTech()
        {
            Tech = null;
        }

        /// <summary>
        /// Saves the row whose Id matches the model's Id, then keeps the passed instance itself as
        /// Tech instead of reloading it.
        /// </summary>
        public static async Task UpdateTech(TechnicianModel technicianModel)
        {
            await DataClient.Save(technicianModel, x => x.Id == technicianModel.Id).ConfigureAwait(false);
            Tech = technicianModel;
        }

        /// <summary>
        /// Returns the flag that the constructor or SetIsOnline last set; no network check happens
        /// here.
        /// </summary>
        public static bool CheckConnection()
        {
            return isOnline;
        }

        public static TechnicianModel Tech { get; set; }

        /// <summary>
        /// Both values fall back to -1 when there is no technician. For example, after ResetTech,
        /// empNo and empBranchNo both return -1.
        /// </summary>
        public static int empNo => Tech?.emp_no ?? -1;
        public static int empBranchNo => Tech?.branch_no ?? -1;
        private static string _deviceOS = null;
        /// <summary>
        /// Computed on first read and cached. If reading Device.RuntimePlatform throws, the literal
        /// fallback is cached instead and returned from then on.
        /// </summary>
        public static string DeviceOS
        {
            get
            {
                if (_deviceOS == null)
                {
                    try
                    {
                        _deviceOS = Device.RuntimePlatform;
                    } catch
                    {
                        _deviceOS = "DeviceOS";
                    }
                }

                return _deviceOS;
            }
        }
        public static bool IsAndroid => Device.RuntimePlatform == Device.Android;
        public static bool IsiOS => Device.RuntimePlatform == Device.iOS;

        public static bool HomeArrivalIsChecking { get; set; } = false;
        public static EnvironmentSettingsModel EnvironmentSettings => EnvironmentService.EnvironmentSettings;

        /// <summary>
        /// Null when there is no current page or its BindingContext is not a BaseViewModel.
        /// </summary>
        public static BaseViewModel CurrentViewModel => CurrentPage?.BindingContext as BaseViewModel;

        /// <summary>
        /// Starts from the selected child of the HomePage when one is on the main stack, otherwise
        /// from MainPage. If any modal page is open, it uses the top modal's Navigation instead.
        /// For example, with the home page showing and one modal pushed, the result is that modal's
        /// navigation.
        /// </summary>
        private static INavigation Navigation
        {
            get
            {
                var navigation = (HomePage?.CurrentPage ?? Current.MainPage).Navigation;

                if (!navigation.ModalStack.Any())
                {
                    return navigation;
                }

                return navigation.ModalStack.Last().Navigation;
            }
        }

        /// <summary>
        /// The last page pushed on the chosen stack, or null when that stack is empty.
        /// </summary>
        internal static Page CurrentPage => Navigation.NavigationStack.LastOrDefault();

        /// <summary>
        /// Searches the root navigation stack for the last HomePage. It is null before a HomePage
        /// is pushed and when MainPage is null.
        /// </summary>
        internal static HomePage HomePage => Current.MainPage?.Navigation.NavigationStack.LastOrDefault(x => x is HomePage) as HomePage;

        public static bool WindowIsFocused { get; set; }

        public static bool IsInitalizedFormsContainer { get; set; }

        /// <summary>
        /// Starts true. Only the constructor and SetIsOnline change it, because the setter is
        /// private.
        /// </summary>
        public static bool isOnline { get; private set; } = true;

        /// <summary>
        /// Resolved on the first read and cached after that. A null result is stored as null, so
        /// the next read tries to resolve it again.
        /// </summary>
        public static IXamarinEssentialsService EssentialsService
        {
            get
            {
                if (_essentialsService == null)
                {
                    var service = DependencyResolutionManager.Resolve<IXamarinEssentialsService>();

                    _essentialsService = service;
                }

                return _essentialsService;
            }
        }

        /// <summary>
        /// The order matters: the maps and the registrations must exist before MainPage is built.
        /// That is because ViewFactory.CreatePage looks up the registered page for
        /// StartupViewModel.
        /// </summary>
        public App()
        {
            // The database path comes from FileHelper. The constructor continues without waiting
            // for this client to be created.
            _ = Task.Run(() => DataClient = new SQLiteClient(FileHelper.GetFullDatabasePath(97)));

            // When prod environment is chosen set
            EnvironmentService.SetEnvironment(new EnvironmentSettingsModel
            {
                Url = "https://portal.example/TechPortalGEN2/",
                Guid = "00000000-0000-0000-0000-000000000000",
                Name = @"GPLAYPROD",
                IsActive = true
            });
            
            // Sets the connection flag to online at start, before any page exists.
            isOnline = true;
            CheckConnection();

            LanguageService.InitSettingsLanguage();

            // View models also call the static Mapper directly, so the maps are made at start.
            AutoMapper.Configure();

            // RegisterTypes, RegisterPunchOutPage and the DependencyService registrations run
            // before the first page is created, so that page and its view model can resolve them.
            RegisterTypes();
            RegisterPunchOutPage();
            RegisterManagers();
            RegisterRepositories();
            // Styles are applied before the startup page is constructed on the next line.
            InitResources();

            // Uses a NavigationPage as the root. The HomePage and Navigation lookups search the
            // stack of this root page.
            MainPage = new NavigationPage(ViewFactory.CreatePage<StartupViewModel>());
        }

        /// <summary>
        /// Chooses the punch-out view model from ClientOptions.TimeCardsSystem; any other system
        /// registers nothing. The TypeIsRegistered check keeps repeated calls, from the constructor
        /// and from every RestoreTech, from registering the same view model twice.
        /// </summary>
        public static void RegisterPunchOutPage()
        {
            if (ClientOptions.TimeCardsSystem == TimeCardsSystem.As400 && !ViewFactory.TypeIsRegistered(typeof(TimeOutPunchAs400ViewModel)))
            {
                ViewFactory.Register<TimeOutPunchPage, TimeOutPunchAs400ViewModel>();
            }
            else if (ClientOptions.TimeCardsSystem == TimeCardsSystem.TechPortal && !ViewFactory.TypeIsRegistered(typeof(TimeOutPunchViewModel)))
            {
                ViewFactory.Register<TimeOutPunchPage, TimeOutPunchViewModel>();
            }
        }

        /// <summary>
        /// The only way outside the constructor to change isOnline, which CheckConnection returns.
        /// </summary>
        public static void SetIsOnline(bool value)
        {
            isOnline = value;
        }

		/// <summary>
		/// Registers the implementation that DependencyService returns for the repository
		/// interface.
		/// </summary>
		private void RegisterRepositories()
        {
            DependencyService.Register<IUpcomingAppointmentsNotificationsEnablingRepository, UpcomingAppointmentsNotificationsEnablingRepository>();
        }

		/// <summary>
		/// Registers the implementations that DependencyService returns for the site-notes and
		/// billing-summary manager interfaces.
		/// </summary>
		private void RegisterManagers()
        {
            DependencyService.Register<ISiteNotesManager, SiteNotesManager>();
            DependencyService.Register<IBillingSummaryVisibilityManager, BillingSummaryVisibilityManager>();
        }

        /// <summary>
        /// Registrations are keyed by view-model type, which is why one page type, such as
        /// JobSignaturePage or SingleEditorPage, can be paired with several view models. The
        /// conditional blocks read ClientOptions at construction time. RestoreTech re-runs only the
        /// punch-out registration, so these blocks follow the options in place when the app starts.
        /// </summary>
        private static void RegisterTypes()
        {
            // StartupPage registration is here for Unit Test usage
            // Views
            ViewFactory.Register<StartupPage, StartupViewModel>();
            ViewFactory.Register<LoginPage, LoginViewModel>();
            ViewFactory.Register<HomePage, HomeViewModel>();
            ViewFactory.Register<TechJobsPage, TechJobsViewModel>();
            ViewFactory.Register<TechJobPage, TechJobViewModel>();
            ViewFactory.Register<JobPartsPage, JobPartsViewModel>();
            ViewFactory.Register<ViewJobPartPage, SingleJobPartViewModel>();
            ViewFactory.Register<EditJobPartPage, EditJobPartViewModel>();
            ViewFactory.Register<AddJobPartPage, AddJobPartViewModel>();
            ViewFactory.Register<LaborsPage, LaborsViewModel>();
            ViewFactory.Register<JobItemsPage, JobItemsViewModel>();
            ViewFactory.Register<SystemConfigPage, SystemConfigViewModel>();
            ViewFactory.Register<StatusResolutionsPage, StatusResolutionsViewModel>();
            ViewFactory.Register<SelectedResolutionsPage, SelectedResolutionsViewModel>();
            ViewFactory.Register<EventHistoryMenuPage, EventHistoryMenuViewModel>();
            ViewFactory.Register<EventHistoryItemsPage, EventHistoryItemsViewModel>();
            ViewFactory.Register<JobCommentsPage, JobCommentsViewModel>();
            ViewFactory.Register<OtherJobCommentsPage, OtherJobCommentsViewModel>();
            ViewFactory.Register<JobCommentPage, JobCommentViewModel>();
            ViewFactory.Register<AddJobCommentPage, AddJobCommentViewModel>();
            ViewFactory.Register<PreviousJobsCommentsPage, PreviousJobsCommentsViewModel>();
            ViewFactory.Register<ContactsPage, ContactsViewModel>();
            ViewFactory.Register<BillingSummaryPage, BillingSummaryViewModel>();
            ViewFactory.Register<JobPaymentsPage, JobPaymentsViewModel>();
            ViewFactory.Register<AddPaymentPage, AddPaymentViewModel>();
            ViewFactory.Register<ESignPage, ESignViewModel>();
            ViewFactory.Register<SiteSystemsListPage, SiteSystemsListViewModel>();
            ViewFactory.Register<SelectSystemTypePage, SelectSystemTypeViewModel>();
            ViewFactory.Register<SendImagePage, UploadSystemImageViewModel>();
            ViewFactory.Register<SingleEditorPage, FreeEntrySystemTypeViewModel>();
            ViewFactory.Register<ZoneMenuPage, ZoneMenuViewModel>();
            ViewFactory.Register<ZoneTemplateListPage, ZoneTemplateListViewModel>();
            ViewFactory.Register<ZoneEquipmentLocationsPage, ZoneEquipmentLocationsViewModel>();
            ViewFactory.Register<JobSignaturePage, JobSignatureViewModel>();
            ViewFactory.Register<JobSignaturePage, JobSignatureArrivalViewModel>();
            ViewFactory.Register<JobSignaturePage, JobSignatureRequiredForClearedStatusViewModel>();
            ViewFactory.Register<JobSignaturePage, JobSignatureArrivalForOnsiteStatusViewModel>();
            ViewFactory.Register<JobSignaturePage, JobSignaturePaymentViewModel>();
            // The CoC pages and view models are registered only when AllowCoc is set at this
            // point.
            if (ClientOptions.AllowCoc)
            {
                ViewFactory.Register<CocFormPage, CocFormViewModel>();
                ViewFactory.Register<CocSurveyPage, CocSurveyViewModel>();
                ViewFactory.Register<CocFormWebPage, CocFormWebViewModel>();
                ViewFactory.Register<BaseDocPreviewPage, CocFormDocViewModel>();
                ViewFactory.Register<SendEmailPage, CocSendEmailViewModel>();
            }
            ViewFactory.Register<SendImagePage, SendImageViewModel>();
            ViewFactory.Register<SelectImageDescriptionPage, SelectImageDescriptionViewModel>();
            ViewFactory.Register<SingleEditorPage, ImageCommentViewModel>();
            ViewFactory.Register<PlaceOnTestMenuPage, PlaceOnTestMenuViewModel>();
            ViewFactory.Register<PlaceOnTestPage, PlaceOnTestViewModel>();
            ViewFactory.Register<PlaceOnTestSystemsPage, PlaceOnTestSystemsViewModel>();
            ViewFactory.Register<PanelLocationEditPage, PanelLocationEditViewModel>();
            ViewFactory.Register<AccrualBalancePage, AccrualBalanceViewModel>();
            ViewFactory.Register<TimeCardDetailPage, TimeCardDetailViewModel>();
            ViewFactory.Register<TimeCardDetailOtherHoursPage, TimeCardDetailOtherHoursViewModel>();
            ViewFactory.Register<PayPeriodDatesPage, PayPeriodDatesViewModel>();
            ViewFactory.Register<PreviousDayHomeArrivalTimePage, HomeArrivalTimeViewModel>();
            ViewFactory.Register<SendReceiptPage, SendJobDocViewModel>();
            ViewFactory.Register<ImagePreviewPage, ImagePreviewViewModel>();
            ViewFactory.Register<DailyActivitiesPage, DailyActivitiesViewModel>();
            ViewFactory.Register<RmrCommissionPage, RmrCommissionViewModel>();
            ViewFactory.Register<TrainerReportPage, TrainerReportViewModel>();
            ViewFactory.Register<TimeCardSubmitPage, TimeCardSubmitViewModel>();
            ViewFactory.Register<TimeCardDayDetailPage, TimeCardDayDetailViewModel>();
            // Punch Out registration is in the overriden RegisterPunchOutPage
            ViewFactory.Register<TimeOutPunchPage, TimeOutPunchAppointmentViewModel>();
            ViewFactory.Register<TimeInPunchPage, TimeInPunchAppointmentViewModel>();
            ViewFactory.Register<TimeInPunchPage, TimeInPunchViewModel>();
            // The CS number pages are registered only when AllowCsNo is set at this point.
            if (ClientOptions.AllowCsNo)
            {
                ViewFactory.Register<CreateCsNoMenuPage, CreateCsNoMenuViewModel>();
                ViewFactory.Register<CSGenerateAlarmNetPage, CSGenerateAlarmNetViewModel>();
                ViewFactory.Register<CSGenerateNonMonitoringPage, CSGenerateNonMonitoringViewModel>();
            }
            ViewFactory.Register<SendReceiptPage, SendReceiptViewModel>();
            ViewFactory.Register<SendReceiptAddEditEmailPage, SendReceiptAddEmailViewModel>();
            ViewFactory.Register<SendReceiptAddEditEmailPage, SendReceiptEditEmailViewModel>();
            ViewFactory.Register<AddSiteNotePage, AddSiteNoteViewModel>();
            ViewFactory.Register<SiteNotesPage, SiteNotesViewModel>();
            ViewFactory.Register<AddContactPage, AddContactViewModel>();
            ViewFactory.Register<AddContactPage, EditContactViewModel>();
            ViewFactory.Register<SiteCrossStreetPage, SiteCrossStreetViewModel>();
            ViewFactory.Register<SiteSubdivisionPage, SiteSubdivisionViewModel>();
            ViewFactory.Register<JobHistoryPage, JobHistoryViewModel>();
            ViewFactory.Register<SystemConfigurationPage, SystemConfigurationViewModel>();
            ViewFactory.Register<GenerateApNoPage, GenerateApNoViewModel>();
            ViewFactory.Register<JhaFormPage, JhaFormViewModel>();
            ViewFactory.Register<JhaFormPage, JhaFormForOnsiteStatusViewModel>();
            ViewFactory.Register<NotificationsPage, NotificationsViewModel>();
            ViewFactory.Register<JobsNotificationsPage, JobsNotificationsViewModel>();
            ViewFactory.Register<StatusNotificationsPage, StatusNotificationsViewModel>();
            ViewFactory.Register<ServiceReceiptPage, ServiceReceiptViewModel>();
            ViewFactory.Register<PrintReportPage, PrintReportViewModel>();
            ViewFactory.Register<UploadJobDocPage, UploadJobDocViewModel>();
            ViewFactory.Register<UploadSiteDocPage, UploadSiteDocViewModel>();
            ViewFactory.Register<LiftInspectionListPage, LiftInspectionListViewModel>();
            ViewFactory.Register<LiftInspectionPage, LiftInspectionViewModel>();
            ViewFactory.Register<LiftInspectionPdfPage, LiftInspectionPdfViewModel>();
            ViewFactory.Register<LiftInspectionSendPage, LiftInspectionSendViewModel>();
            ViewFactory.Register<MorePage, MoreViewModel>();
            ViewFactory.Register<TruckItemsPage, TruckItemsViewModel>();
            ViewFactory.Register<SerialNumbersPage, SerialNumbersViewModel>();
            ViewFactory.Register<AppSettingsPage, AppSettingsViewModel>();
            ViewFactory.Register<ColorThemePage, ColorThemeViewModel>();
            ViewFactory.Register<ChangeAppLanguagePage, ChangeAppLanguageViewModel>();
            ViewFactory.Register<AppointmentsSettingsPage, AppointmentsSettingsViewModel>();
            // About registration
            ViewFactory.Register<AppVersionInfoPage, AppVersionInfoViewModel>();
            ViewFactory.Register<AppAvailableVersionInfoPage, AppAvailableVersionInfoViewModel>();
            ViewFactory.Register<AboutPage, AboutViewModel>();
            ViewFactory.Register<AddProspectPage, AddProspectViewModel>();
            ViewFactory.Register<SendLocalDataPage, SendLocalDataViewModel>();
            // Environment
            ViewFactory.Register<EnvironmentSettingsPage, EnvironmentSettingsViewModel>();
            // Test Support
            ViewFactory.Register<RequestTrackRecordsPage, RequestTrackRecordsViewModel>();
            // More
            ViewFactory.Register<WebViewFormPage, PardotLeadFormViewModel>();
            ViewFactory.Register<VendorSupportLinksPage, VendorSupportLinksViewModel>();
            ViewFactory.Register<TimeCardMenuPage, TimeCardMenuViewModel>();
            ViewFactory.Register<OtherAssigneesPage, OtherAssigneesViewModel>();
            ViewFactory.Register<DashboardPage, DashboardViewModel>();
            ViewFactory.Register<MdnUpgradeOfferPage, MdnUpgradeOfferViewModel>();
            ViewFactory.Register<FireWatchPage, FireWatchViewModel>();
            ViewFactory.Register<SingleEditorPage, FireWatchReasonViewModel>();
            ViewFactory.Register<CreateJobPage, CreateJobViewModel>();
            ViewFactory.Register<GetCustomerForJobPage, GetCustomerForJobViewModel>();
            ViewFactory.Register<TextInfoPage, TextInfoViewModel>();
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private static void EnsureTypes()
        {
        }

        public static void InitResources()
        {
            AppStyles.SetStyle();
        }

        /// <summary>
        /// Starts App Center with one secret string that holds an ios and an android segment, and
        /// turns on the Analytics and Crashes modules.
        /// </summary>
        internal static void InitAppCenter()
        {
            AppCenter.Start(
                $"ios={ReportService.AppCenterIosSecretKey};" +
                $"android={ReportService.AppCenterAndroidSecretKey}",
                    typeof(Analytics), typeof(Crashes));

            // Called for each crash report. It attaches the report's stack trace as text when
            // there is one and otherwise returns an empty list.
            Crashes.GetErrorAttachments = (report) =>
            {
                var stackTraceAttachments = new System.Collections.Generic.List<ErrorAttachmentLog>();
                if (report?.StackTrace != null)
                {
                    stackTraceAttachments.Add(ErrorAttachmentLog.AttachmentWithText(report?.StackTrace, "CrashExtendedDescription"));
                }
                return stackTraceAttachments;
            };
        }

        /// <summary>
        /// Resolves the sync service only once, so later OnStart calls keep the same instance in
        /// _syncService.
        /// </summary>
        private void InitializeBackgroudSync()
        {
            if (_syncService == null)
            {
                _syncService = DependencyResolutionManager.Resolve<BackgroundSyncService>();
            }
        }

        /// <summary>
        /// Schedules the job to repeat every 15 minutes. RunOnForeground is true only on iOS and
        /// false on other platforms.
        /// </summary>
        internal static async Task RegisterJobToBackgroundQueue()
        {
            var jobInfo = new Shiny.Jobs.JobInfo(typeof(TechPortalBackgroundJob), "TechPortalBackgroundJob")
            {
                PeriodicTime = TimeSpan.FromMinutes(15),
                RunOnForeground = Device.RuntimePlatform == Device.iOS
            };

            await Shiny.ShinyHost.Resolve<Shiny.Jobs.IJobManager>().Schedule(jobInfo);
        }
    }
}
