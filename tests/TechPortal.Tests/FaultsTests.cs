using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helper.BackgroundSync;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.JobStatus;
using TelnoTor.Mobile.MelleMex.ViewModels.TimeCard;
using Xamarin.Forms;
using Xunit;

namespace TechPortal.Tests
{
    /// <summary>
    /// Rules and branches of the app that gave a wrong result on good input (issues 21, 25 and 39), each through the app's
    /// own view models and managers against the server stand-in.
    /// </summary>
    public class FaultsTests
    {
        /// <summary>
        /// Phone.Instance is one shared object, so what a test leaves behind in it or in the app's
        /// data is seen by later tests.
        /// </summary>
        readonly Phone phone = Phone.Instance;

        [Fact]
        public async Task AContactListsWithItsLookupsAndAnEditWithItsOwnPinKeepsItsPhoneTypes()
        {
            await phone.LogInAs("5550101001", "1234");
            // A bare job model is enough here: the contacts are listed for site 3001, the same
            // site the saved contact is read back from at the end.
            var job = new TechJobModel { JobNo = 5001, EmpNo = 101, SiteNo = 3001 };
            var list = phone.OnMain(() => new ContactsViewModel(job));
            // Waits until the list has loaded and holds the Whitfield contact; its ContactType
            // must be the text of the type's lookup.
            var dana = phone.WaitFor(() => list.Contacts?.FirstOrDefault(c => c.LastName == "Whitfield"));
            Assert.Equal("Key holder", dana?.ContactType);

            var edit = phone.OnMain(() => new EditContactViewModel(job, dana));
            // The condition is turned into "" or null because WaitFor is handed a value that is
            // non-null only once the edit screen shows Cell for the first phone and Work for the
            // first additional one; Assert.NotNull fails the test if that never happens.
            Assert.NotNull(phone.WaitFor(() => edit.FirstPhoneType == "Cell" && edit.AdditionalPhones.FirstOrDefault()?.PhoneType == "Work" ? "" : null));
            // OnMain takes a function with a result, so the lambda returns 0 only to have one.
            phone.OnMain(() => { edit.FirstName = "Danielle"; edit.SaveContactCommand.Execute(null); return 0; });

            var client = DependencyResolutionManager.Resolve<IEventHistoryServiceClient>();
            ContactModel saved = null;
            // The save is sent in the background, so the server is polled up to 50 times, 200 ms
            // apart (about 10 s). The Task.Delay in the loop's step runs after each try.
            for (var i = 0; i < 50 && saved?.FirstName != "Danielle"; i++, await Task.Delay(200))
                saved = (await client.GetSiteContactsWithAdditionalPhones(3001)).First(c => c.LastName == "Whitfield");
            Assert.Equal("Danielle", saved.FirstName);
            // Ordered by Seqno, the saved phones must still be CELL then WORK, the two types the
            // edit screen showed before the name was changed.
            Assert.Equal(new[] { "CELL", "WORK" }, saved.PhoneNumbers.OrderBy(p => p.Seqno).Select(p => p.PhoneType));
        }

        [Fact]
        public async Task AJobItemSearchFindsTheItem()
        {
            await phone.LogInAs("5550101001", "1234");
            // The items sync runs first so that the local database holds the job items the search
            // runs over.
            await BackgroundItemsSyncer.SyncJobItems<JobItemsSynchronizer>();
            var items = phone.OnMain(() => new JobItemsViewModel());
            phone.WaitFor(() => items.UIJobItems);

            // Shows the job's items instead of the truck's, as the menu's "Show all items" does.
            phone.OnMain(() => { items.ShowActions.Execute(null); return 0; });
            // Typing is only done once the action sheet's title has been printed, so the answer
            // goes to that prompt.
            phone.WaitFor(() => phone.Printed.Contains("[action sheet] Actions") ? "" : null);
            phone.Type("Show all items");
            // The title changing to "Select part item" shows that the switch to the job's items
            // has been made.
            phone.WaitFor(() => items.TitleString == "Select part item" ? "" : null);

            // An assignment is an expression, so the lambda's result is the filter string just
            // set.
            phone.OnMain(() => items.FilterString = "smoke");
            // The first item after filtering on "smoke" must be the one with code SMK-300. The
            // pattern turns a match into a non-null value for WaitFor.
            Assert.NotNull(phone.WaitFor(() => items.UIJobItems?.FirstOrDefault() is JobItemModel { Code: "SMK-300" } found ? found : null));
        }

        [Fact]
        public async Task HomeArrivalIsSavedOnTheDateChosenInTheEntry()
        {
            await phone.LogInAs("5550101001", "1234");
            // A day three days back lets the check tell the date chosen in the entry apart from
            // today's date.
            var day = DateTime.Today.AddDays(-3);
            var arrival = phone.OnMain(() => new HomeArrivalTimeViewModel());
            phone.WaitFor(() => arrival.FirstArrivalTime);
            phone.OnMain(() =>
            {
                arrival.FirstArrivalTime.ArrivalDate = day;
                arrival.FirstArrivalTime.ArrivalTime = new TimeSpan(18, 40, 0);
                arrival.FirstArrivalTime.AddStop = false;
                arrival.SaveTimeCommand.Execute(null);
                return 0;
            });
            // The success message comes as a dialog; the test waits for it to be printed before
            // answering it with "1".
            phone.WaitFor(() => phone.Printed.Contains("The time was sent successfully") ? "" : null);
            phone.Type("1");

            var saved = await DependencyResolutionManager.Resolve<ITimeCardServiceClient>().GetHomeArrivalTimes(day);
            // The expected value combines the entry's date and time: for the day three days back,
            // that day at 18:40:00.
            Assert.Contains(saved, h => h.ArrivalTime == day.AddHours(18).AddMinutes(40));
        }

        [Fact]
        public async Task TheTimeCardCountsNoOtherHoursForAnAppointmentNotYetStarted()
        {
            await phone.LogInAs("5550101002", "5678");
            // Technician 102's lunch today is scheduled, not started.
            var detail = phone.OnMain(() => new TimeCardDetailViewModel(DateTime.Today));
            // Waits until the detail has loaded an entry for today; the scheduled lunch must not
            // be among that day's activities.
            var today = phone.WaitFor(() => detail.TimeCardDays?.FirstOrDefault(d => d.TimeCardDate.Date == DateTime.Today));
            Assert.DoesNotContain(today.ActivityInfo, a => a.Name == "Lunch");
        }

        [Fact]
        public async Task AnRmrClaimIsLookedUpOnTheFirstTapAndAClaimedJobIsShownAsClaimed()
        {
            await phone.LogInAs("5550101001", "1234");
            // A number typed before the cleared jobs are loaded (offline they never are) is taken.
            App.SetIsOnline(false);
            try
            {
                var offline = phone.OnMain(() => new RmrCommissionViewModel());
                phone.OnMain(() => offline.JobNoManual = "100005011");
                Assert.Equal("100005011", offline.JobNoString);
            }
            finally
            {
                // Going back online in finally keeps later steps and tests online even if the
                // offline assert fails.
                App.SetIsOnline(true);
            }
            var rmr = phone.OnMain(() => new RmrCommissionViewModel());
            // Waits until the RMR list has loaded and the view model is no longer busy, so the tap
            // below is not made during a load.
            phone.WaitFor(() => rmr.Rmrs?.Count > 0 && !rmr.IsBusy ? "" : null);
            var shown = false;
            // The flag latches with |=, so a JobIsReported that turns true and later turns false
            // again is still counted.
            rmr.PropertyChanged += (sender, e) => shown |= e.PropertyName == nameof(rmr.JobIsReported) && rmr.JobIsReported;
            phone.OnMain(() =>
            {
                rmr.JobNoString = "100005011";
                rmr.RmrIncreaseString = "20";
                rmr.Description = "Cellular backup";
                // A single tap of Save: the test checks that this first tap already looks up the
                // claim.
                rmr.SaveTimeCommand.Execute(null);
                return 0;
            });

            Assert.NotNull(phone.WaitFor(() => shown ? "" : null));
            // After that tap the form must not be valid, as the job is reported as claimed.
            Assert.False(phone.OnMain(() => rmr.IsValid));
        }

        [Fact]
        public async Task AfterAJobSetStraightToOnSiteAndCleared_AnotherJobsOnSiteBringsUpItsJhaForm()
        {
            await phone.LogInAs("5550101002", "5678");
            await OfflineSyncAccess.SynchTechJobs();
            // 2.5 s leaves half a second over the 2 s the view model waits.
            Thread.Sleep(2500); // a view model pushes no page within 2 s of the last one it pushed appearing
            var jobs = DependencyResolutionManager.Resolve<IJobServiceClient>();
            // The two jobs are fetched one after the other: 5009 is taken through to Cleared, and
            // 5003 then goes on site.
            var (done, next) = (await jobs.GetTechJob(5009), await jobs.GetTechJob(5003));
            // Builds the status record for a job from its number, seqNo (narrowed to short) and
            // job level.
            EmployeeStatusLocal Status(TechJobModel job, string status) =>
                new EmployeeStatusLocal { JobNo = job.JobNo, seqNo = (short)job.seqNo, newStatus = status, jobLevel = job.joblevel_no };

            // 5009 goes straight to On-site, its JHA form is submitted, and it is cleared.
            await SetStatusService.SubmitStatus(Status(done, "On-site"));
            var form = new JhaFormModel { JobNo = done.JobNo, SeqNo = done.seqNo, EmpNo = 102, JobDescription = "Battery swap" };
            await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(form.Copy(), PostObjectNotifyOption.None, false);
            await SetStatusService.SubmitStatus(Status(done, "Cleared"));

            // 5003 is set En-Route first, so that On-site follows a usual step and not the direct
            // jump 5009 made.
            await SetStatusService.SubmitStatus(Status(next, "En-Route"));
            // The length of the output so far is kept so that phone.Shown can look only at what is
            // printed after this point.
            var mark = phone.Printed.Length;
            // SetOnsiteStatus runs on the main thread, as it may push a page; its callback is not
            // used here.
            await phone.OnMain(() => SetStatusService.SetOnsiteStatus(next, Status(next, "On-site"), _ => { }));
            var shown = phone.Shown<JhaFormForOnsiteStatusViewModel>(mark);
            await phone.OnMain(() => Application.Current.MainPage.Navigation.PopModalAsync(false));
            await SetStatusService.SubmitStatus(Status(next, "Cleared")); // no job is left on site for the next test
            // The assert comes last, so 5003 is cleared and the modal closed even when it fails.
            Assert.Equal(next.JobNo, shown?.techJob.JobNo);
        }

        [Fact]
        public async Task AnRmrIsSentForTheNumberOnScreen_NotForOneLookedUpBefore()
        {
            await phone.LogInAs("5550101001", "1234");
            var rmr = phone.OnMain(() => new RmrCommissionViewModel());
            phone.WaitFor(() => rmr.Rmrs?.Count > 0 && !rmr.IsBusy ? "" : null);
            phone.OnMain(() =>
            {
                rmr.JobNoString = "123456781";
                rmr.RmrIncreaseString = "15";
                rmr.SaveTimeCommand.Execute(null); // refused: no description, but the number is looked up
                return 0;
            });
            // Waits until the first number has been looked up and the view model is idle, before a
            // second tap is made.
            phone.WaitFor(() => rmr.JobIsValidated && !rmr.IsBusy ? "" : null);
            Thread.Sleep(1000); // the screen takes a tap once the first one's command has let go of it
            phone.OnMain(() =>
            {
                // The second number differs from the looked-up one only in its last digit; the RMR
                // must go out for this one.
                rmr.JobNoString = "123456782";
                rmr.Description = "Added a keypad";
                rmr.SaveTimeCommand.Execute(null);
                return 0;
            });

            var client = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
            RmrCommission sent = null;
            // Polls the server up to 50 times, 200 ms apart, for the RMR with this description.
            for (var i = 0; i < 50 && sent == null; i++, await Task.Delay(200))
                sent = (await client.GetRmrCommissions()).FirstOrDefault(r => r.Description == "Added a keypad");
            // 123456782 is the number on screen at the second tap; 123456781 would mean the
            // earlier lookup was sent.
            Assert.Equal(123456782, sent?.JobNo);
        }

        [Fact]
        public async Task TheRmrCaptionOfTodaysClearedJobsShowsOnlyOverAList()
        {
            await phone.LogInAs("5550101001", "1234");
            var rmr = phone.OnMain(() => new RmrCommissionViewModel());
            // The page is built from the view model, and the one label with this text is found
            // among its descendants; Single throws if there is none or more than one.
            var caption = phone.OnMain(() => JobToolsTests.Descendants(ViewFactory.CreatePage(rmr, null)).OfType<Label>()
                .Single(label => label.Text == "Today's Cleared Jobs:"));

            phone.OnMain(() => rmr.JobsString = new List<string> { "100005011" });
            // The caption's visibility must follow the list: shown with one job, hidden once the
            // list is empty.
            Assert.True(caption.IsVisible);
            phone.OnMain(() => rmr.JobsString = new List<string>());
            Assert.False(caption.IsVisible);
        }

        [Fact]
        public async Task TodaysListShowsAStartedAppointmentOnce()
        {
            await phone.LogInAs("5550101002", "5678");
            // A started lunch for today from 12:00 to 12:30; AddHours(12.5) gives 12:30.
            var started = new TimeOffAppointmentModel
            {
                EmpNo = 102, TimeOffType = "Lunch", TimeOffStart = DateTime.Today.AddHours(12), TimeOffEnd = DateTime.Today.AddHours(12.5),
                TimeOffState = (byte)ETimeOffAppointmentState.Started, IsVisibleInJobList = true
            };
            await App.DataClient.Save(started);
            try
            {
                var jobs = await phone.OnMain(() => new TodaysJobs()).Load();
                // Assert.Single with a predicate requires exactly one entry with the saved Id, so
                // a duplicate fails the test.
                Assert.Single(jobs.OfType<TimeOffAppointmentUiModel>(), a => a.Id == started.Id);
            }
            finally
            {
                // The appointment is deleted in finally so that later tests do not see it.
                await App.DataClient.Delete<TimeOffAppointmentModel>(started.Id);
            }
        }

        /// <summary>The jobs tab on Today, as its list is made.</summary>
        class TodaysJobs : TechJobsViewModel
        {
            public Task<List<ITechJob>> Load()
            {
                // Filter is set to Today before loading, as the tab has it when it shows today's
                // list.
                Filter = DateFilterType.Today;
                return GetLocalJobsAndAppointments(DateTime.Today, DateTime.Today, CancellationToken.None);
            }

            /// <summary>The tab's load from the local database, as the tab makes it off the main thread.</summary>
            public Task LoadLocal()
            {
                Filter = DateFilterType.Today;
                // GetLocalData is given today as both the start and the end of the range.
                return GetLocalData(DateTime.Today, DateTime.Today, CancellationToken.None);
            }
        }

        [Fact]
        public async Task TheJobListShowsAJobStoredSinceItsLastLoad()
        {
            await phone.LogInAs("5550101001", "1234");
            // Builds a job for technician 101, assigned today at 09:00 with status Assigned.
            TechJobModel Job(int jobNo) => new TechJobModel { JobNo = jobNo, seqNo = 1, EmpNo = 101, assign_date = DateTime.Today.AddHours(9), EmployeeStatus = "Assigned" };
            var (listed, added) = (Job(5097), Job(5098));
            // Only 5097 is stored before the first load; 5098 is stored after it, to see whether a
            // later load brings it in.
            await App.DataClient.Save(listed);
            try
            {
                var list = phone.OnMain(() => new TodaysJobs());
                await list.LoadLocal();
                await Task.Delay(500);
                phone.WaitFor(() => list.Jobs?.Count > 0 ? list.Jobs : null);
                await App.DataClient.Save(added);
                var sets = 0;
                list.PropertyChanged += (sender, e) => sets += e.PropertyName == nameof(list.Jobs) ? 1 : 0;
                // The main thread is busy (drawing, on a phone) while the second load is made.
                using (var busy = new ManualResetEventSlim())
                {
                    // Posting busy.Wait onto the looper blocks the main thread until Set is
                    // called, so the second load and its 500 ms run while the main thread is held.
                    phone.Looper.Post(busy.Wait);
                    await list.LoadLocal();
                    await Task.Delay(500);
                    busy.Set();
                }

                // Counts only the sets of Jobs made after the handler was added, and waits for two
                // of them once the main thread is free again.
                phone.WaitFor(() => sets == 2 ? "" : null);
                Assert.Contains(phone.OnMain(() => list.Jobs), j => j is TechJobModel { JobNo: 5098 });
            }
            finally
            {
                // Both jobs are removed in finally so that later job lists are not changed.
                await App.DataClient.Delete<TechJobModel>(j => j.JobNo == 5097 || j.JobNo == 5098);
            }
        }

        [Fact]
        public async Task AfterTheItemsSyncTheAs400TimeOutOffersTheTimeOffTypes()
        {
            await phone.LogInAs("5550101001", "1234");
            // Every time-off type is deleted first, so the pay types can only come back through
            // the items sync.
            await App.DataClient.Delete<TimeOffTypeModel>(t => true);
            await BackgroundItemsSyncer.SyncItems();

            var timeOut = phone.OnMain(() => new TimeOutPunchAs400ViewModel());
            // Passes once the view model is idle and offers at least one pay type.
            Assert.NotNull(phone.WaitFor(() => !timeOut.IsBusy && timeOut.PayTypesUI.Count > 0 ? "" : null));
        }

        [Fact]
        public async Task AJobsHistoryIsListedOnceHoweverOftenItIsOpened()
        {
            await phone.LogInAs("5550101001", "1234");
            // AutoMapper turns the server's job into the UI model the history view model is
            // initialized with.
            var job = AutoMapper.Mapper.Map<TechJobUiModel>(await DependencyResolutionManager.Resolve<IJobServiceClient>().GetTechJob(5001));
            JobHistoryViewModel history = null;
            // Two rounds, each resolving a new view model and initializing it, stand for opening
            // the history twice.
            for (var i = 0; i < 2; i++)
            {
                history = phone.OnMain(() => (JobHistoryViewModel)DependencyResolutionManager.Resolve(typeof(JobHistoryViewModel), job));
                await history.InitializeAsync(job);
            }

            // The Assigned entry must appear exactly once in the last history.
            Assert.Single(phone.OnMain(() => history.History), h => h.Status == "Assigned");
        }

        [Fact]
        public async Task YesterdaysClearedJobsAreAllOfferedForAnRmrAfterTheJobsSync()
        {
            await phone.LogInAs("5550101001", "1234");
            // The jobs sync runs before the RMR screen is opened, so the screen reads the synced
            // jobs.
            await OfflineSyncAccess.SynchTechJobs();

            var rmr = phone.OnMain(() => new RmrCommissionViewModel());
            // Returns the offered jobs once the RMR list has loaded and the view model is idle.
            var offered = phone.WaitFor(() => rmr.Rmrs?.Count > 0 && !rmr.IsBusy ? rmr.Jobs : null);
            Assert.Contains(offered, j => j.JobNo == 100005011);
            Assert.Contains(offered, j => j.JobNo == 100005012);
        }

        [Fact]
        public async Task ASiteNoteSentOnASyncPassIsNotSentAgain()
        {
            await phone.LogInAs("5550101001", "1234");
            // The note starts as Pending, as one not yet sent.
            var note = new SiteNoteModel { SiteNo = 3002, Note = "Side gate chained", Author = "Alex Carter", StartDate = DateTime.Now, EntityStatus = EntityStatus.Pending };
            await App.DataClient.Save(note);

            await DependencyResolutionManager.Resolve<ISiteNotesManager>().ResendSiteNotes(note);

            // ResendSiteNotes must mark the note object it was given as Synchronized.
            Assert.Equal(EntityStatus.Synchronized, note.EntityStatus);
            // The note must no longer be among the local notes still to be sent, so no later pass
            // sends it again.
            Assert.DoesNotContain(await App.DataClient.GetNotSentSiteNotes(), n => n.Id == note.Id);
        }
    }
}
