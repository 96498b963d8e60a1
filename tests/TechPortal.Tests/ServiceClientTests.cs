/*
 * Calls the app's service clients, resolved the way the app resolves them, and checks what they
 * read back from the server. One test logs in, reads the day's jobs and the accrual balance, then
 * posts a status change and reads it back. The others check that time-card minutes are sent
 * correctly under a decimal-comma culture, and that a record saved locally while offline is sent
 * by a sync.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;
using Xunit;

namespace TechPortal.Tests
{
    /// <summary>
    /// The app's own service clients against the server stand-in, as the app resolves them.
    /// </summary>
    public class ServiceClientTests
    {
        readonly Phone phone = Phone.Instance;

        [Fact]
        public async Task LogInReadTheDaysJobsAndReadBackAPostedStatusChange()
        {
            phone.WaitForStart();
            var appService = DependencyResolutionManager.Resolve<IAppService>();
            var infoService = DependencyService.Get<IInfoService>();

            // A wrong PIN must fail before the right one is tried.
            Assert.False(await LoginHelper.LoginUserByPhoneAsync("5550101002", "0000", App.DataClient,
                DependencyResolutionManager.Resolve<ILoginServiceClient>(), appService, infoService, false));
            Assert.True(await LoginHelper.LoginUserByPhoneAsync("5550101002", "5678", App.DataClient,
                DependencyResolutionManager.Resolve<ILoginServiceClient>(), appService, infoService, false));
            // A successful login sets the app's employee number.
            Assert.Equal(102, App.empNo);

            var jobService = DependencyResolutionManager.Resolve<IJobServiceClient>();
            var jobs = await jobService.GetJobsByDate(DateTime.Today);
            Assert.NotEmpty(jobs);
            // The server returns only the logged-in technician's jobs.
            Assert.All(jobs, job => Assert.Equal(102, job.EmpNo));

            Assert.False(string.IsNullOrEmpty(await DependencyResolutionManager.Resolve<ITimeCardServiceClient>().GetAccrualBalance()));

            var first = jobs.First();
            // The status is posted for the first job at its sequence and level, with no
            // notification.
            var posted = await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(
                new EmployeeStatusLocal { JobNo = first.JobNo, seqNo = first.seqNo, newStatus = "En-Route", jobLevel = first.joblevel_no },
                PostObjectNotifyOption.None);

            Assert.True(posted);
            // The change counts only once the server reports it for that job.
            Assert.Equal("En-Route", (await jobService.GetTechJob(first.JobNo)).EmployeeStatus);
        }

        [Fact]
        public async Task TheTimeCardsPtoMinutesAreReadAlikeOnADeviceWithADecimalComma()
        {
            await phone.LogInAs("5550101002", "5678");
            var timeCards = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
            var before = await timeCards.GetAccrualBalanceTotalMinutes();
            var culture = CultureInfo.CurrentCulture;
            // de-DE writes 90.6 as "90,6", so the amount is sent under a culture with a decimal
            // comma.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(await timeCards.SubmitTimeCardData(new DateTime(2020, 1, 15), 90.6m));
            }
            finally
            {
                // The culture is process-wide for this thread and is restored even when the submit
                // fails.
                CultureInfo.CurrentCulture = culture;
            }
            // The balance must fall by exactly 90.6 minutes, the same as under the original
            // culture.
            Assert.Equal(before - 90.6m, await timeCards.GetAccrualBalanceTotalMinutes());
        }

        [Fact]
        public async Task ARecordKeptOfflineIsSentWhenTheAppSyncs()
        {
            await phone.LogInAs("5550101002", "5678");
            var job = (await DependencyResolutionManager.Resolve<IJobServiceClient>().GetJobsByDate(DateTime.Today)).First();

            // Saving the local comment queues it as pending for employee 102.
            await App.DataClient.Save(new JobCommentLocal { JobNo = job.JobNo, seqNo = job.seqNo, comment = "kept while offline" });
            Assert.NotEmpty(await App.DataClient.GetPendingEntityIds(102));

            await OfflineSyncAccess.SendAllLocalChanges();

            // The background sync may be sending the same record alongside: wait until it is sent and on the server
            // (a background sync runs about once a minute).
            var history = DependencyResolutionManager.Resolve<IEventHistoryServiceClient>();
            var sent = false;
            // Up to 450 checks, 200 ms apart, about 90 seconds. It stops once nothing is pending
            // and the server has the comment.
            for (var i = 0; i < 450 && !sent; i++, await Task.Delay(200))
                sent = !(await App.DataClient.GetPendingEntityIds(102)).Any()
                    && (await history.GetJobComments(job.JobNo)).Any(comment => comment.Text == "kept while offline");
            Assert.True(sent);
        }
    }
}
