/*
 * Drives the job page's Actions menu end to end through the shared Phone. Each test opens a job as
 * the jobs list would, answers the printed action sheet to reach a screen, and works that screen's
 * view model. It then checks the result in the view model, in a service client or in the local
 * store. OpenJob's first call in a test records the page, navigation stack and technician present
 * at the start, and Dispose uses them to pop modals, rebuild the stack and put the technician
 * back. Actions, Choose and Answer read what the phone has printed since a mark, so each takes its
 * mark before the step it watches.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.JobParts;
using TelnoTor.Mobile.MelleMex.ViewModels.Print;
using TelnoTor.Mobile.MelleMex.ViewModels.Systems;
using TelnoTor.Mobile.MelleMex.ViewModels.Tests;
using Xamarin.Forms;
using Xunit;

namespace TechPortal.Tests
{
    /// <summary>
    /// The job page's Actions menu (technician 101) and the screens it opens, each doing its job.
    /// </summary>
    public class ActionsMenuTests : IDisposable
    {
        /// <summary>
        /// One Phone is shared by every test, so its printed text and shown pages carry over from
        /// earlier tests; reading only from a mark keeps each check to the current test's output.
        /// </summary>
        readonly Phone phone = Phone.Instance;
        /// <summary>
        /// start, startStack and startPages are set with ??= on the first OpenJob of a test only. A
        /// second OpenJob pushes more pages but leaves untouched the state Dispose returns to.
        /// </summary>
        Page start;
        NavigationPage startStack;
        Page[] startPages;
        /// <summary>
        /// When no technician was logged in, a new TechnicianModel is kept here, and Dispose turns
        /// its emp_no of 0 back into null.
        /// </summary>
        TechnicianModel before;

        /// <summary>The job's page as the jobs list opens it, on top of the page shown.</summary>
        async Task<TechJobViewModel> OpenJob(int jobNo)
        {
            // Captured before LogInAs, so it holds the technician from before this test rather
            // than the one this method logs in.
            before ??= App.Tech ?? new TechnicianModel();
            await phone.LogInAs("5550101001", "1234");
            // The job comes from the job service client and is mapped to TechJobUiModel, the form
            // ShowViewModel is given.
            var job = AutoMapper.Mapper.Map<TechJobUiModel>(await DependencyResolutionManager.Resolve<IJobServiceClient>().GetTechJob(jobNo));
            // The start page is taken after logging in, so Dispose pops back to the logged-in page
            // and not to the login screen.
            start ??= phone.OnMain(() => App.CurrentPage);
            startStack ??= phone.OnMain(() => start.Parent as NavigationPage);
            // Copied to an array so later pushes and pops on the live stack don't change what
            // Dispose reinserts.
            startPages ??= phone.OnMain(() => startStack?.Navigation.NavigationStack.ToArray());
            // The job page is shown from whatever view model is current, so a second call in one
            // test stacks another job page on top.
            return phone.Show<TechJobViewModel>(() => App.CurrentViewModel.ShowViewModel<TechJobViewModel>(job));
        }

        /// <summary>The Actions toolbar item's sheet, as printed.</summary>
        string Actions(TechJobViewModel job)
        {
            // The mark is taken before the command runs, so an older sheet already in the printout
            // can't be matched.
            var mark = Mark;
            Do(() => job.ShowActions.Execute(null));
            // Takes the rest of the "answer:" line printed after the Actions sheet's title. It
            // returns null until that line appears, which is how every WaitFor call in these tests
            // signals "not yet".
            return phone.WaitFor(() => Regex.Match(phone.Printed.Substring(mark), @"\[action sheet\] Actions\s+answer: ([^\n]*)") is { Success: true } m ? m.Groups[1].Value : null);
        }

        /// <summary>The Actions sheet answered with the action's number, until its screen is shown.</summary>
        T Choose<T>(TechJobViewModel job, ActionItem action) where T : BaseViewModel
        {
            // Each try reopens the sheet and answers it; up to five tries, because a tap can be
            // missed while the page is still settling.
            T shown = null;
            for (var tries = 0; tries < 5 && shown == null; tries++)
            {
                var mark = Mark;
                // Finds the number in front of the action's text. With an answer line "1 = A, 2 =
                // B" and action text "B", this gives "2". The comma-or-end guard stops "B"
                // matching the start of a longer title such as "B list", and Regex.Escape keeps
                // punctuation in titles literal.
                phone.Type(Regex.Match(Actions(job), @"(\d+) = " + Regex.Escape(action.Text) + @"(,|\s*$)").Groups[1].Value);
                // Waits up to five seconds for a T shown after the mark; null sends the loop round
                // again.
                shown = phone.Shown<T>(mark, seconds: 5);
            }
            // Can be null after five failed tries, which the caller then meets as a null screen.
            return shown;
        }

        /// <summary>Answers the dialog printed since the mark, once it waits.</summary>
        void Answer(int mark, string title, string number)
        {
            // Waits until the title is followed, at most one line later, by an "answer:" prompt,
            // meaning the dialog is now waiting for input.
            phone.WaitFor(() => Regex.IsMatch(phone.Printed.Substring(mark), Regex.Escape(title) + @"[^\n]*\n(.*\n)?\s*answer:") ? "" : null);
            Thread.Sleep(300);
            phone.Type(number);
        }

        /// <summary>
        /// Length of the printout so far; Substring(mark) and IndexOf(..., mark) then see only what
        /// is printed after it.
        /// </summary>
        int Mark => phone.Printed.Length;

        /// <summary>
        /// Wraps a void action as a function returning 0, because phone.OnMain is always called
        /// here with something that yields a value.
        /// </summary>
        void Do(Action work) => phone.OnMain(() => { work(); return 0; });

        [Fact]
        public async Task TheJobPageListsTheJobsScreens()
        {
            var sheet = Actions(await OpenJob(5001));
            // Answers the still-open sheet with an empty entry, choosing none of its numbers.
            phone.Type("");

            // Each title is checked in the " = Text" form that Choose's pattern relies on to find
            // its number.
            foreach (var action in new[] { ActionTitleConsts.Comments, ActionTitleConsts.AssignedEmployees, ActionTitleConsts.ViewJobHistory,
                ActionTitleConsts.EditCrossStreet, ActionTitleConsts.EditSubdivision, ActionTitleConsts.ViewSiteSystemsList,
                ActionTitleConsts.SystemZoneTemplate, ActionTitleConsts.ViewEventHistory, ActionTitleConsts.PlaceClearTest,
                ActionTitleConsts.JhaForm, ActionTitleConsts.ViewJobParts })
                Assert.Contains(" = " + action.Text, sheet);
        }

        [Fact]
        public async Task ACommentIsAddedListedAndShown_AnEmptyOneIsRefused()
        {
            var comments = Choose<JobCommentsViewModel>(await OpenJob(5001), ActionTitleConsts.Comments);
            var add = phone.Show<AddJobCommentViewModel>(() => comments.GoToActionCommand.Execute(ActionTitleConsts.AddComment));

            // Spaces alone must count as empty: the save command is refused before any real text
            // is set.
            Do(() => add.Text = "   ");
            Assert.False(phone.OnMain(() => add.SaveCommand.CanExecute(null)));
            Do(() => add.Text = "Rear door contact replaced");
            Do(() => add.SaveCommand.Execute(null));

            // Polls until the comments list reloads with the saved text, since saving and
            // refreshing finish after Execute returns.
            var listed = phone.WaitFor(() => comments.Comments?.FirstOrDefault(c => c.Comment.Text == "Rear door contact replaced"));
            Assert.NotNull(listed);
            // Selecting the listed row must open the single-comment screen with that same text.
            Assert.Equal("Rear door contact replaced", phone.Show<JobCommentViewModel>(() => comments.SelectedComment = listed).Text);
        }

        [Fact]
        public async Task AGroupsCommentIsListedOnce_ItsHeaderOpensIt()
        {
            var page = await OpenJob(5001);
            // This screen is reached through GoToActionCommand directly, not through the sheet,
            // whose expected titles above don't include it.
            var jobs = phone.Show<PreviousJobsCommentsViewModel>(() => page.GoToActionCommand.Execute(ActionTitleConsts.PreviousJobComments));
            var job = phone.WaitFor(() => jobs.Jobs?.FirstOrDefault(j => j.Job?.JobNo == 5001));
            var comments = phone.Show<OtherJobCommentsViewModel>(() => jobs.SelectedItem = job);
            // Gathers every row with this text and waits until at least one exists, so the next
            // line can tell one row from a repeat.
            var listed = phone.WaitFor(() => comments.Comments?.Where(c => c.Comment.Text == "Customer reports zone 10 faults at night").ToList() is { Count: > 0 } l ? l : null);

            // Exactly one row: the group's comment appears as its header and is not listed again
            // under it.
            var header = Assert.Single(listed);
            Assert.True(header.IsHeader);
            Assert.Contains("Dispatch", header.Title);
            Assert.Equal(header.Comment.Text, phone.Show<JobCommentViewModel>(() => comments.SelectedComment = header).Text);
        }

        [Fact]
        public async Task TheOtherAssigneesAndTheJobsHistoryAreListed()
        {
            var others = Choose<OtherAssigneesViewModel>(await OpenJob(5003), ActionTitleConsts.AssignedEmployees);
            // Job 5003's other assignees must include employee 102 with that first name.
            Assert.Contains(phone.WaitFor(() => others.AssignedEmployees), e => e.EmpNo == 102 && e.FirstName == "Blair");

            // A second OpenJob in the same test pushes job 5001 on top of 5003's page.
            var history = Choose<JobHistoryViewModel>(await OpenJob(5001), ActionTitleConsts.ViewJobHistory);
            // Waits for a non-empty history, since an empty list would otherwise be returned as
            // soon as it exists.
            Assert.Contains(phone.WaitFor(() => history.History?.Any() == true ? history.History : null), h => h.Status == "Assigned");
        }

        [Fact]
        public async Task TheJhaFormIsSubmittedFromTheMenuAndReadBackWithItsEquipment()
        {
            await OfflineSyncAccess.SyncItems();
            var job = await OpenJob(5001);
            var jha = Choose<JhaFormViewModel>(job, ActionTitleConsts.JhaForm);
            // Waits until the form has at least one task row, because the next step edits
            // TasksHazards[0].
            var form = phone.WaitFor(() => jha.JhaForm?.TasksHazards?.Count > 0 ? jha.JhaForm : null);
            Do(() =>
            {
                form.JobDescription = "Replace rear door contact";
                // The list holds a wider type, so the row is cast to reach its task, hazard and
                // solution fields.
                var task = (JhaFormTaskHazardModel)form.TasksHazards[0];
                (task.Task, task.PotentialHazards, task.Solutions) = ("Ladder work", "Electrical shock", "Use insulated tools");
                // Every equipment item but the last is ticked, so the read-back compares both
                // ticked and unticked items when there are two or more.
                foreach (var item in form.RequiredEquipmentItems.SelectMany(g => g.Items).SkipLast(1))
                    item.Checked = true;
                form.CustomEquipmentItems = "Ear plugs";
            });
            // Ticked ids are taken in list order after the edits. Assert.Equal below compares them
            // in order, so a read-back that reorders items fails.
            var ticked = form.RequiredEquipmentItems.SelectMany(g => g.Items).Where(i => i.Checked).Select(i => i.Id).ToList();
            var mark = Mark;
            Do(() => jha.SaveFormCommand.Execute(null));

            // Saving returns to the job page; waiting for it keeps the service check from running
            // before the submit completes.
            phone.Shown<TechJobViewModel>(mark);
            Assert.True(await DependencyResolutionManager.Resolve<IJhaFormServiceClient>().JhaFormIsSubmitted(5001, 1));
            // Reopening from the same job page must load the submitted form, not a blank one.
            var again = Choose<JhaFormViewModel>(job, ActionTitleConsts.JhaForm);
            var readBack = phone.WaitFor(() => again.JhaForm);
            Assert.Equal(ticked, readBack.RequiredEquipmentItems.SelectMany(g => g.Items).Where(i => i.Checked).Select(i => i.Id));
            Assert.Equal("Ear plugs", readBack.CustomEquipmentItems);
        }

        [Fact]
        public async Task OfflineTheJhaFormListsTheGroupsAndTasksTheSyncStored()
        {
            var job = await OpenJob(5003);
            // The job is opened and the sync run while online; only then is the app switched
            // offline.
            await OfflineSyncAccess.SyncItems();
            App.SetIsOnline(false);
            // try/finally puts the app back online even when an assertion fails, as the App state
            // is shared with every later test.
            try
            {
                var jha = Choose<JhaFormViewModel>(job, ActionTitleConsts.JhaForm);
                var form = phone.WaitFor(() => jha.JhaForm);
                // Group names are compared in order, so the stored groups must come back in the
                // order the sync kept them.
                Assert.Equal(new[] { "Head and eyes", "Hands and fall" }, form.RequiredEquipmentItems.Select(g => g.GroupName));
                // The first entry of each of the three suggestion lists is compared as one tuple.
                Assert.Equal(("Ladder work", "Electrical shock", "Use insulated tools"),
                    (jha.JobsAndTasks[0], jha.HazardsAndCauses[0], jha.SolutionsAndControls[0]));
            }
            finally
            {
                App.SetIsOnline(true);
            }
        }

        [Fact]
        public async Task TheCrossStreetIsChangedAndReadBack()
        {
            var job = await OpenJob(5001);
            var edit = Choose<SiteCrossStreetViewModel>(job, ActionTitleConsts.EditCrossStreet);
            Do(() => edit.Text = "Dock Lane");
            var mark = Mark;
            Do(() => edit.SaveCommand.Execute(null));

            // Saving returns to the job page. The text is then checked twice: once through the
            // reopened screen and once through the site record the service client returns.
            phone.Shown<TechJobViewModel>(mark);
            Assert.Equal("Dock Lane", Choose<SiteCrossStreetViewModel>(job, ActionTitleConsts.EditCrossStreet).Text);
            Assert.Equal("Dock Lane", (await DependencyResolutionManager.Resolve<ISiteServiceClient>().GetSiteAsync(3001)).CrossStreet);
        }

        [Fact]
        public async Task ASystemTypeIsChosen_ThenOneTypedIn()
        {
            var list = Choose<SiteSystemsListViewModel>(await OpenJob(5001), ActionTitleConsts.ViewSiteSystemsList);
            // Re-queried on every call because the list reloads. It finds system 4002 only while
            // IsSysTypeUpdateRequired is set, hence the ?. where it may be briefly missing.
            SystemInfoUiModel Fire() => list.Systems.FirstOrDefault(s => s.SystemNo == 4002 && s.IsSysTypeUpdateRequired);

            var select = phone.Show<SelectSystemTypeViewModel>(() => list.UpdateSystemTypeCommand.Execute(Fire()));
            var fire = phone.WaitFor(() => select.Items.FirstOrDefault(t => t.SysTypeId == "FIRE"));
            var mark = Mark;
            Do(() => select.SelectItemCommand.Execute(fire));
            // Choosing a type asks for confirmation; answering 1 accepts it, and the list then
            // records the requested id.
            Answer(mark, "Update the system type to FIRE - Fire", "1");
            phone.Shown<SiteSystemsListViewModel>(mark);
            Assert.Equal("FIRE", phone.WaitFor(() => Fire()?.NewSysTypeRequestedId));

            // Each typed-in round reopens the picker from the list and goes through its free-entry
            // page. It reassigns the outer mark and select, which are shared with the code above.
            void TypeIn(string text)
            {
                select = phone.Show<SelectSystemTypeViewModel>(() => list.UpdateSystemTypeCommand.Execute(Fire()));
                var typed = phone.Show<FreeEntrySystemTypeViewModel>(() => select.OpenFreeEntryPageCommand.Execute(null));
                Do(() => typed.Text = text);
                mark = Mark;
                Do(() => typed.SaveCommand.Execute(null));
                // The confirmation's title ends with "to " and the typed text, so the match is
                // made on that part alone.
                Answer(mark, "to " + text, "1");

                phone.Shown<SiteSystemsListViewModel>(mark);
                Assert.Equal(text, phone.WaitFor(() => Fire()?.NewSysTypeRequestedDesc));
            }
            TypeIn("Addressable fire panel");

            // Offline the list shows what the phone stored for the typed-in type.
            App.SetIsOnline(false);
            try
            {
                TypeIn("Wireless fire panel");
                // Fire() must still find the system here, so the row keeps IsSysTypeUpdateRequired
                // set while it records the offline change.
                Assert.True(Fire().IsSysTypeUpdated);
            }
            finally
            {
                // Restored in finally so a failing step doesn't leave later tests offline.
                App.SetIsOnline(true);
            }
        }

        [Fact]
        public async Task AZonesEquipmentLocationIsSaved()
        {
            var job = await OpenJob(5001);
            await OfflineSyncAccess.SyncItems();
            var menu = Choose<ZoneMenuViewModel>(job, ActionTitleConsts.SystemZoneTemplate);
            // System 4001's zones are opened, then zone 2's equipment locations.
            var zones = phone.Show<ZoneTemplateListViewModel>(() => menu.SelectSystemCommand.Execute(menu.Systems?.First(s => s.SystemNo == 4001)));
            var pick = phone.Show<ZoneEquipmentLocationsViewModel>(() => zones.PickEquipmentLocationsCommand.Execute(zones.Zones?.First(z => z.ZoneId == "2")));

            var glass = phone.WaitFor(() => pick.EquipmentLocations?.FirstOrDefault(l => l.equiploc_id == "GLASS"));
            // The location is chosen through UpdateSelectedItem, the same call a tapped row would
            // make, before saving.
            Do(() => pick.UpdateSelectedItem(glass));
            Do(() => pick.SaveCommand.Execute(null));

            // Polls until the zone list shows zone 2 with the saved location id.
            Assert.NotNull(phone.WaitFor(() => zones.Zones?.FirstOrDefault(z => z.ZoneId == "2" && z.ZoneEquipmentLocationId == "GLASS")));
        }

        [Fact]
        public async Task EventHistoryIsShownPerPeriod_WithItsCodesAndEmployee()
        {
            var menu = Choose<EventHistoryMenuViewModel>(await OpenJob(5001), ActionTitleConsts.ViewEventHistory);
            // Periods are visited in order. For each one the period is selected, system 4001's
            // items are opened and copied to a list, then Back is awaited until the menu shows
            // again, so the next period starts from the menu.
            var shown = menu.HistoryPeriods.ToDictionary(p => p, p =>
            {
                Do(() => menu.SelectedPeriod = p);
                var items = phone.Show<EventHistoryItemsViewModel>(() => menu.SelectSystemCommand.Execute(menu.Systems?.First(s => s.SystemNo == 4001)));
                var list = phone.WaitFor(() => items.HistoryItems?.ToList());
                var mark = Mark;
                Do(() => items.BackAsync());
                phone.Shown<EventHistoryMenuViewModel>(mark);
                return list;
            });

            // The last period is the widest of those compared below.
            var days90 = shown[menu.HistoryPeriods.Last()];
            Assert.Contains(days90, e => e.EventIdAndDescription == "BA - Burglary alarm" && e.Comments == "Zone 2 waiting room motion");
            Assert.Contains(days90, e => e.EmpNoAndName == "101 - Alex Carter");
            // An event outside even the last period must not be listed.
            Assert.DoesNotContain(days90, e => e.Comments == "Zone 1 front door");
            // The event found in the last period must be missing from the first, so the periods
            // really filter.
            Assert.DoesNotContain(shown[menu.HistoryPeriods[0]], e => e.Comments == "Zone 2 waiting room motion");
            // A wider period lists no fewer events; this needs at least three periods.
            Assert.True(shown[menu.HistoryPeriods[1]].Count <= shown[menu.HistoryPeriods[2]].Count);
        }

        [Fact]
        public async Task ASystemChosenInZonesOrEventHistoryLeavesTheJobOnItsOwn()
        {
            var job = await OpenJob(5001);
            var zones = Choose<ZoneMenuViewModel>(job, ActionTitleConsts.SystemZoneTemplate);
            phone.Show<ZoneTemplateListViewModel>(() => zones.SelectSystemCommand.Execute(zones.Systems?.First(s => s.SystemNo == 4002)));
            var events = Choose<EventHistoryMenuViewModel>(job, ActionTitleConsts.ViewEventHistory);
            phone.Show<EventHistoryItemsViewModel>(() => events.SelectSystemCommand.Execute(events.Systems?.First(s => s.SystemNo == 4002)));

            // Choosing system 4002 in both screens must leave the job's own system number at 4001.
            Assert.Equal(4001, job.techJob.systemNo);
        }

        [Fact]
        public async Task ACciCustomersJobSendsItsWorkOrder()
        {
            var order = Choose<PrintReportViewModel>(await OpenJob(5013), ActionTitleConsts.СciWorkOrder);
            // ReportUri is a file path; the generated report on disk must carry the job's receipt
            // heading.
            Assert.Contains("Service receipt - job 5013", File.ReadAllText(phone.WaitFor(() => order.ReportUri)));
            Do(() => order.EnableSendingCommand.Execute(null));
            var branch = phone.WaitFor(() => order.Emails.FirstOrDefault(e => e.Email == "branch.manager@clearwatercu.example"));
            // The address is ticked and CheckSelectedEmails is called so the screen takes up the
            // selection before sending.
            Do(() => { branch.IsChecked = true; order.CheckSelectedEmails(); });
            var mark = Mark;
            // A tap is turned away while the screen is busy with the addresses, so it is tapped until it asks.
            phone.TouchUntil(() => order.SendEmailCommand.Execute(null), () => phone.Printed.IndexOf("Do you want to send the work order", mark, StringComparison.Ordinal) >= 0);

            // Both dialogs are searched from the same mark; their titles differ, so the second
            // waits for its own prompt.
            Answer(mark, "Do you want to send the work order to the selected recipient?", "1");
            Answer(mark, "Emails have been sent successfully", "1");
            // Reads the current employee's stored receipt emails; Synchronized status means the
            // send completed rather than just being queued.
            var sent = (await App.DataClient.GetEntitiesByType(nameof(EmailForReceiptLocal), App.empNo)).Select(e => e.GetEntity<EmailForReceiptLocal>());
            Assert.Contains(sent, s => s.JobNo == 5013 && s.Emails == "branch.manager@clearwatercu.example" && s.EntityStatus == EntityStatus.Synchronized);
        }

        [Fact]
        public async Task SystemsArePlacedOnTestAndCleared()
        {
            var menu = Choose<PlaceOnTestMenuViewModel>(await OpenJob(5001), ActionTitleConsts.PlaceClearTest);
            var systems = phone.Show<PlaceOnTestSystemsViewModel>(() => menu.PlaceOnTestCommand.Execute(null));
            var burglary = phone.WaitFor(() => systems.Systems?.FirstOrDefault(s => s.SystemNo == 4001));
            // Only the burglary system 4001 is checked before placing on test.
            Do(() => burglary.Checked = true);
            var test = phone.Show<PlaceOnTestViewModel>(() => systems.PlaceOnTestCommand.Execute(null));
            var mark = Mark;
            Do(() => test.SubmitTestCommand.Execute(null));
            // Submitting returns to the test menu, whose systems list should then include 4001 as
            // on test.
            phone.Shown<PlaceOnTestMenuViewModel>(mark);

            var onTest = phone.WaitFor(() => menu.Systems?.FirstOrDefault(s => s.system_no == 4001));
            mark = Mark;
            Do(() => menu.ClearTestCommand.Execute(onTest));
            // Clearing asks for confirmation first; answering 1 accepts, and the flow ends on the
            // job page.
            Answer(mark, "Do you want to clear the test?", "1");

            phone.Shown<TechJobViewModel>(mark);
            // The active tests for the job's site, read from the service, must no longer include
            // 4001.
            var active = await DependencyResolutionManager.Resolve<IJobServiceClient>().GetActiveTestInfo(3001);
            Assert.DoesNotContain(active, s => s.system_no == 4001);
        }

        [Fact]
        public async Task TheFirstPartIsAddedToAJobWithNone()
        {
            var parts = Choose<JobPartsViewModel>(await OpenJob(5003), ActionTitleConsts.ViewJobParts);
            // IsShowPartsList gates the wait, so an empty list counts only once the screen has
            // loaded it.
            Assert.Empty(phone.WaitFor(() => parts.IsShowPartsList ? parts.JobParts : null));
            var add = phone.Show<AddJobPartViewModel>(() => parts.AddJobPartCommand.Execute(null));

            // The item picker's close action is called directly with the chosen item, as the
            // picker would on closing.
            Do(() => add.GetOnClosePageAction(ActionTitleConsts.SelectJobPartItem.Text, null)(new object[]
                { new JobItemModel { Code = "DC-200", Description = "Door contact, recessed", BillingCode = "ITEM", UnitPrice = 24m } }));
            // Waits for the dispositions, which are loaded once an item is set, and takes the
            // first.
            var disposition = phone.WaitFor(() => add.Dispositions?.FirstOrDefault());
            Do(() => add.SelectedDisposition = disposition);
            Do(() => add.IsCompleted = true);
            // The part's row takes the next key of its table; a record stored under that key stays, and the part's queued record is stored beside it.
            var key = await App.DataClient.Connection.ExecuteScalarAsync<int>("SELECT COALESCE(MAX(seq), 0) + 1 FROM sqlite_sequence WHERE name = ?", nameof(JobPartModel));
            // When nothing is stored under that key, a synchronized comment record is saved with
            // it, so the part's new record meets an id that is already taken.
            if (await App.DataClient.FirstOrDefault(key) == null)
                await App.DataClient.Save(new JobCommentLocal { Id = key, JobNo = 5003, comment = "sent before", EntityStatus = EntityStatus.Synchronized });
            // Snapshot taken before saving, so every existing record can be checked as kept
            // afterwards.
            var stored = await App.DataClient.Connection.Table<LocallyStoredEntity>().ToListAsync();
            Do(() => add.SaveCommand.Execute(null));

            Assert.NotNull(phone.WaitFor(() => parts.JobParts?.FirstOrDefault(p => p.item_no == "DC-200" && p.IsCompleted == true)));
            var kept = await App.DataClient.Connection.Table<LocallyStoredEntity>().ToListAsync();
            // Every earlier record, the planted comment included, must still be there with the
            // same id, type and job.
            Assert.All(stored, r => Assert.Contains(kept, k => k.Id == r.Id && k.EntityType == r.EntityType && k.JobNo == r.JobNo));
            // The part's queued record must use an id that none of the earlier records had.
            Assert.Contains(kept, k => k.EntityType == nameof(JobPartLocal) && k.JobNo == 5003 && stored.All(r => r.Id != k.Id));
        }

        [Fact]
        public async Task ThePanelLocationIsSavedFromTheJobPageAndReadBack()
        {
            var job = await OpenJob(5001);
            // The panel location screen is opened through GoToActionCommand rather than the sheet.
            var edit = phone.Show<PanelLocationEditViewModel>(() => job.GoToActionCommand.Execute(ActionTitleConsts.EditPanelLocation));
            Do(() => edit.Text = "Utility closet, top shelf");
            var mark = Mark;
            Do(() => edit.SaveCommand.Execute(null));

            phone.Shown<TechJobViewModel>(mark);
            // The job page's own techJob must show the new location without a reload.
            Assert.Equal("Utility closet, top shelf", job.techJob.panelLocation);
            // The saved location is read back for system 4001 from the systems service.
            var systems = await DependencyResolutionManager.Resolve<ISystemsServiceClient>().GetSystemsInfoForSiteAsync(5001, 3001);
            Assert.Equal("Utility closet, top shelf", systems.Single(s => s.SystemNo == 4001).PanelLocation);
        }

        [Fact]
        public async Task TheSystemConfigurationIsSaved()
        {
            var job = await OpenJob(5001);
            var config = phone.Show<SystemConfigurationViewModel>(() => job.GoToActionCommand.Execute(ActionTitleConsts.SystemConfiguration));
            // Waits until the screen has loaded its system before editing a field of it.
            phone.WaitFor(() => config.System);
            Do(() => config.TelcoLeaseLine = "TL-5550-77");
            var mark = Mark;
            Do(() => config.SaveCommand.Execute(null));

            phone.Shown<TechJobViewModel>(mark);
            var systems = await DependencyResolutionManager.Resolve<ISystemsServiceClient>().GetSystemsForSiteAsync(3001);
            Assert.Equal("TL-5550-77", systems.Single(s => s.SystemNo == 4001).TelcoLeaseLine);
        }

        [Fact]
        public async Task APopupOpensFromInsideAPopup()
        {
            var job = await OpenJob(5003);
            // As the cleared status opens the tests of a job with systems in test.
            var menu = phone.Show<PlaceOnTestMenuViewModel>(() => job.ShowModalNavViewModelAsync<PlaceOnTestMenuViewModel>(null, job.techJob));
            Assert.NotNull(phone.Show<PlaceOnTestSystemsViewModel>(() => menu.PlaceOnTestCommand.Execute(null)));
        }

        /// <summary>Back to the page the test started on, and to the technician logged in before it.</summary>
        public void Dispose()
        {
            // The earlier technician is restored; emp_no 0 marks that none was logged in, and
            // App.Tech goes back to null.
            if (before != null)
                App.Tech = before.emp_no == 0 ? null : before;
            // A test that never opened a job left the pages alone, so there is nothing to undo.
            if (start == null)
                return;
            // Wait blocks until the main-thread work ends, so the next test starts from the
            // restored pages.
            phone.OnMain(async () =>
            {
                var main = Application.Current.MainPage.Navigation;
                // All modals go first, without animation, so the navigation stack below can be
                // reached.
                while (main.ModalStack.Any())
                    await main.PopModalAsync(false);
                // A screen that goes back to the jobs list (a sent work order) clears the stack the test started on:
                // its pages (the login page among them) are put back under what is left.
                if (startStack != null && !startStack.Navigation.NavigationStack.Contains(start))
                {
                    // Each saved page is inserted just before the page now at the bottom, which
                    // keeps their order. With start pages [A, B] and a stack of [J], this gives
                    // [A, J] and then [A, B, J].
                    var left = startStack.Navigation.NavigationStack[0];
                    foreach (var page in startPages)
                        startStack.Navigation.InsertPageBefore(page, left);
                }
                // Pops until the start page is on top, or only one page is left.
                while (start.Navigation.NavigationStack.Count > 1 && start.Navigation.NavigationStack.Last() != start)
                    await start.Navigation.PopAsync(false);
            }).Wait();
        }
    }
}
