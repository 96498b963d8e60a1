/*
 * Checks the app as the shared Phone hosts it. The tests cover the startup page printing before
 * the login page, log-in refusing a wrong PIN and then reaching the home and jobs pages, and the
 * container resolving the service clients and managers the app's assembly defines. They also check
 * that the view factory pairs each listed view model with its page. Every test works against the
 * one running app through phone.OnMain and the phone's printout, so state such as the time card
 * flag is restored before the test ends.
 */
using System;
using System.Linq;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace TechPortal.Tests
{
    /// <summary>
    /// The app as the host starts it (Phone): its start, its log-in, its container and its screens.
    /// </summary>
    public class AppTests
    {
        readonly Phone phone = Phone.Instance;

        /// <summary>
        /// The last home page on the main stack, or null while nobody is logged in.
        /// </summary>
        static HomePage Home() => Application.Current.MainPage.Navigation.NavigationStack.OfType<HomePage>().LastOrDefault();

        static Type[] AppTypes() => typeof(App).Assembly.GetTypes();

        [Fact]
        public void TheAppShowsItsStartupPageAndGoesOnToLogIn()
        {
            Assert.NotNull(phone.WaitForPage<LoginPage>());
            // The page being present is not enough; its "== LoginPage" line must also have been
            // printed.
            Assert.NotNull(phone.WaitFor(() => phone.Printed.Contains("== LoginPage") ? "" : null));

            var printed = phone.Printed;
            Assert.Contains("== StartupPage", printed);
            // Startup must be printed before login; both are known to be present, so neither
            // IndexOf is -1.
            Assert.True(printed.IndexOf("== StartupPage", StringComparison.Ordinal) < printed.IndexOf("== LoginPage", StringComparison.Ordinal));
        }

        [Fact]
        public void LoggingIn_RefusesAWrongPinThenTakesTheTechnicianHome()
        {
            phone.WaitForStart();
            var login = phone.WaitForPage<LoginPage>();
            var viewModel = phone.OnMain(() => (LoginViewModel)login.BindingContext);

            phone.OnMain(() =>
            {
                viewModel.UserName = "5550101001";
                viewModel.Password = "0000";
                viewModel.LoginCommand.Execute(null);
                return 0;
            });
            // Waits until the login is no longer busy and an error label is set, which shows the
            // wrong PIN was refused.
            Assert.NotNull(phone.WaitFor(() => viewModel.IsBusy || string.IsNullOrEmpty(viewModel.ErrorStatusLabel) ? null : viewModel.ErrorStatusLabel));
            // A refused PIN must not reach the home page.
            Assert.Null(phone.OnMain(() => Home()));

            // A tap is turned away while the last one's busy flags clear, so it is tapped until taken.
            phone.OnMain(() => viewModel.Password = "1234");
            var mark = phone.Printed.Length;
            // The time card alert, shown once a run as the jobs page appears (the phone starts with it shown), is due again.
            ApplicationStateService.IsTimeCardShouldApproveReminderShowed = false;
            try
            {
                Assert.NotNull(phone.WaitFor(() =>
                {
                    // Taps only while not home and not busy, and stops as soon as a home page
                    // exists.
                    if (Home() == null && !viewModel.IsBusy)
                        viewModel.LoginCommand.Execute(null);
                    return Home();
                }));
                Assert.Equal(101, phone.OnMain(() => App.empNo));

                // Once the jobs page has asked, the alert follows half a second later, and is skipped; the jobs tab then
                // shows today's jobs.
                if (phone.WaitFor(() => ApplicationStateService.IsTimeCardShouldApproveReminderShowed ? "" : null, 5) != null)
                {
                    // The alert is looked for only after the mark, so an alert from earlier tests
                    // doesn't count.
                    Assert.NotNull(phone.WaitFor(() => phone.Printed.IndexOf("[alert] Time card not approved", mark, StringComparison.Ordinal) >= 0 ? "" : null));
                    phone.Type("2");
                }
            }
            finally
            {
                // Set back to shown so later tests aren't interrupted by the reminder.
                ApplicationStateService.IsTimeCardShouldApproveReminderShowed = true;
            }
            var jobs = phone.WaitFor(() => phone.TopPage is TechJobsPage page && page.BindingContext is TechJobsViewModel list && list.Jobs?.Count > 0 ? list.Jobs : null);
            Assert.NotNull(jobs);
            // Every listed job must belong to employee 101.
            Assert.All(jobs, job => Assert.Equal(101, ((TechJobModel)job).EmpNo));
        }

        [Fact]
        public void TheContainerResolvesWhatTheAppRegisters()
        {
            phone.WaitForStart();
            var assembly = typeof(App).Assembly;
            // Collects, by reflection, the concrete service clients and the managers of the
            // Managers namespace. From each it takes the interfaces defined in the app's assembly,
            // adds two registrations named directly, and drops duplicates.
            var registered = AppTypes()
                .Where(t => t.IsClass && !t.IsAbstract && (t.Name.EndsWith("ServiceClient")
                    || (t.Namespace == "TelnoTor.Mobile.MelleMex.Managers" && t.Name.EndsWith("Manager"))))
                .SelectMany(t => t.GetInterfaces().Where(i => i.Assembly == assembly))
                .Concat(new[] { typeof(IAppService), typeof(BackgroundSyncService) })
                .Distinct()
                .ToList();

            // Guards against the filter matching nothing, which would let Assert.All pass on an
            // empty list.
            Assert.NotEmpty(registered);
            Assert.All(registered, type => Assert.NotNull(phone.OnMain(() => DependencyResolutionManager.Resolve(type))));
            // This manager is resolved through Xamarin.Forms' DependencyService instead of the
            // app's container.
            Assert.NotNull(phone.OnMain(() => DependencyService.Resolve<ISiteNotesManager>()));
            Assert.IsType<StartupPage>(phone.OnMain(() => ViewFactory.CreatePage<StartupViewModel>()));
        }

        [Theory]
        [InlineData("LoginViewModel", "LoginPage")]
        [InlineData("TechJobViewModel", "TechJobPage")]
        [InlineData("AddJobPartViewModel", "AddJobPartPage")]
        [InlineData("JhaFormViewModel", "JhaFormPage")]
        [InlineData("JobCommentsViewModel", "JobCommentsPage")]
        [InlineData("OtherJobCommentsViewModel", "OtherJobCommentsPage")]
        [InlineData("OtherAssigneesViewModel", "OtherAssigneesPage")]
        [InlineData("CocSurveyViewModel", "CocSurveyPage")]
        [InlineData("SystemConfigurationViewModel", "SystemConfigurationPage")]
        [InlineData("TrainerReportViewModel", "TrainerReportPage")]
        [InlineData("SendReceiptEditEmailViewModel", "SendReceiptAddEditEmailPage")]
        [InlineData("JobSignatureArrivalForOnsiteStatusViewModel", "JobSignaturePage")]
        [InlineData("BillingSummaryViewModel", "BillingSummaryPage")]
        [InlineData("EventHistoryMenuViewModel", "EventHistoryMenuPage")]
        [InlineData("JobPartsViewModel", "JobPartsPage")]
        [InlineData("JobSignatureViewModel", "JobSignaturePage")]
        [InlineData("PlaceOnTestMenuViewModel", "PlaceOnTestMenuPage")]
        [InlineData("SystemConfigViewModel", "SystemConfigPage")]
        [InlineData("ZoneMenuViewModel", "ZoneMenuPage")]
        [InlineData("ZoneTemplateListViewModel", "ZoneTemplateListPage")]
        [InlineData("TimeCardMenuViewModel", "TimeCardMenuPage")]
        public void EachScreenIsMadeThroughTheViewFactory(string viewModelName, string pageName)
        {
            phone.WaitForStart();
            // Single throws when no type, or more than one, has this name in the app's assembly.
            var viewModelType = AppTypes().Single(t => t.Name == viewModelName);
            // The job is passed both as a model and as a UI model, so each view model gets the
            // argument form it takes.
            var job = new TechJobModel { JobNo = 1001, EmpNo = 101, systemNo = 1 };
            var uiJob = new TechJobUiModel { JobNo = 1001, EmpNo = 101, systemNo = 1 };

            var page = phone.OnMain(() => ViewFactory.CreatePage(viewModelType, job, uiJob, 1));

            // Two signature view models share one page type, so the mapping can't be derived from
            // names alone.
            Assert.Equal(pageName, page.GetType().Name);
            // The page's binding context must be exactly the view model asked for.
            Assert.IsType(viewModelType, phone.OnMain(() => page.BindingContext));
        }
    }
}
