/*
 * Runs the job's tools end to end on the shared phone, as technician 101. Each test opens a job
 * page through Job, reaches a tool from the Actions menu through Open, and drives its view model
 * or controls on the main thread. Prompts printed by the app are answered with typed lines through
 * Answer, and the result is read back through the service clients with Until until the change
 * appears. Dispose closes every modal afterwards, because all tests share one phone and the next
 * test starts from whatever page is left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Helper.BackgroundSync;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.CsNo;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.JobParts;
using TelnoTor.Mobile.MelleMex.ViewModels.Print;
using Xamarin.Forms;
using Xunit;

namespace TechPortal.Tests
{
    /// <summary>
    /// The job's tools that its Actions menu opens (ActionSheetService.GoToAction), as technician 101,
    /// read back from the server stand-in.
    /// </summary>
    public class JobToolsTests : IDisposable
    {
        /// <summary>
        /// The single process-wide phone, so its app, printed log and typed-line queue carry over
        /// from test to test, including any screens or dialogs a test leaves behind.
        /// </summary>
        readonly Phone phone = Phone.Instance;

        /// <summary>
        /// Technician 101's job from the server, its page opened (in a modal navigation of its own,
        /// closed after the test).
        /// </summary>
        async Task<TechJobModel> Job(int jobNo)
        {
            // LogInAs first waits for the login page and clears leftover dialogs, then logs in and
            // backs out of the popups that follow.
            await phone.LogInAs("5550101001", "1234");
            // The job is read from the server for each test, so the page shows what earlier tests
            // sent.
            var job = await DependencyResolutionManager.Resolve<IJobServiceClient>().GetTechJob(jobNo);
            // The mapped UI model is what the page binds to and what the method returns, so tests
            // can watch the page change it (see the SystemsInTest wait at the end of the clearing
            // test).
            var uiJob = global::AutoMapper.Mapper.Map<TechJobUiModel>(job);
            Assert.NotNull(phone.Show<TechJobViewModel>(() => App.CurrentViewModel.ShowModalNavViewModelAsync<TechJobViewModel>(null, uiJob)));
            return uiJob;
        }

        /// <summary>
        /// xUnit makes a new instance per test and disposes it afterwards, so every test's modals
        /// are popped on the main thread before the next test begins.
        /// </summary>
        public void Dispose() => phone.OnMain(() =>
        {
            var navigation = Application.Current.MainPage.Navigation;
            while (navigation.ModalStack.Count > 0)
                navigation.PopModalAsync(false);
            // The 0 only gives OnMain a result to return.
            return 0;
        });

        /// <summary>
        /// GoToAction gets the menu item's title text exactly as the Actions menu passes it. Show
        /// repeats the call until the tool's screen is on top, because a touch is turned away while
        /// the job page is busy.
        /// </summary>
        TViewModel Open<TViewModel>(string action, TechJobModel job) where TViewModel : BaseViewModel =>
            phone.Show<TViewModel>(() => ActionSheetService.GoToAction(action, null, job));

        /// <summary>Answers the dialog that shows the text, once it is shown.</summary>
        void Answer(int from, string shown, string answer)
        {
            // The search starts at the caller's mark, so an identical prompt printed earlier
            // cannot match. WaitFor needs a reference result, so "" means found and null means
            // keep polling.
            Assert.NotNull(phone.WaitFor(() => phone.Printed.IndexOf(shown, from, StringComparison.Ordinal) >= 0 ? "" : null));
            phone.Type(answer);
        }

        /// <summary>Reads the server until the read shows what was sent.</summary>
        static async Task<T> Until<T>(Func<Task<T>> read, Func<T, bool> done) where T : class
        {
            // 150 reads with 200 ms between them gives about 30 s, plus the time each read takes.
            for (var i = 0; i < 150; i++)
            {
                // The type pattern skips null reads, so done only ever sees a value.
                if (await read() is T value && done(value))
                    return value;
                await Task.Delay(200);
            }
            // Callers either assert on the null or dereference it, so a timeout fails the test.
            return null;
        }

        [Fact]
        public async Task LiftInspection_RefusesAMissingAnswer_ThenIsSentMadeIntoAPdfAndEmailed()
        {
            var job = await Job(5012);
            var list = Open<LiftInspectionListViewModel>(ActionTitleConsts.LiftInspection.Text, job);
            // The first editable inspection is the seeded one that the form opens.
            var newest = phone.WaitFor(() => list.LiftInspections.FirstOrDefault(d => d.IsEditable));
            var form = phone.Show<LiftInspectionViewModel>(() => list.FormCommand.Execute(newest));
            // The seeded inspection starts invalid because one of its answers is missing.
            Assert.False(phone.OnMain(() => form.IsValid));

            // The seeded inspection left the operating manual unanswered: FAIL is tapped on its row.
            phone.OnMain(() =>
            {
                // Rows are told apart by the code on their bound InspectionRow. SendClicked fires
                // the button the same way a tap does.
                var row = Descendants(App.CurrentPage).OfType<FixedTitleRadioGroup>().Single(g => (g.BindingContext as InspectionRow)?.Code == "Manual");
                ((IButtonController)Descendants(row).OfType<Button>().Single(b => b.Text == "FAIL")).SendClicked();
                // An "other" row answered FAIL keeps its answer while its label is typed, through "PASS".
                var other = Descendants(App.CurrentPage).OfType<FixedTitleRadioGroup>().Single(g => (g.BindingContext as InspectionRow)?.Code == "Other1");
                ((IButtonController)Descendants(other).OfType<Button>().Single(b => b.Text == "FAIL")).SendClicked();
                // Typing "PASS" first checks that the label text is not taken as the row's answer;
                // the asserts below expect FAIL and the final label.
                foreach (var typed in new[] { "PASS", "PASSENGER GATE" })
                    Descendants(other).OfType<Entry>().Single().Text = typed;
                form.OperatorName = "Jamie Ortiz";
                return 0;
            });
            // The missing answer and the operator name together make the form valid.
            Assert.True(phone.OnMain(() => form.IsValid));
            phone.OnMain(() => { form.SubmitCommand.Execute(null); return 0; });

            var jobs = DependencyResolutionManager.Resolve<IJobServiceClient>();
            // The server then lists two inspections for the job, the seeded one and the one just
            // sent. Last picks the one just sent.
            var sent = (await Until(() => jobs.GetLiftInspections(5012, 1), docs => docs.Count == 2)).Last();
            Assert.Contains("\"Manual\":\"FAIL\"", sent.FormContent);
            Assert.Contains("\"Other1\":\"FAIL\"", sent.FormContent);
            Assert.Contains("\"Other1Comment\":\"PASSENGER GATE\"", sent.FormContent);

            // Submitting returns to the list, which is awaited until it shows both entries.
            list = phone.WaitFor(() => App.CurrentViewModel is LiftInspectionListViewModel l && l.LiftInspections.Count == 2 ? l : null);
            // The PDF screen only counts as ready once ReportUri is set.
            var pdf = phone.Show<LiftInspectionPdfViewModel>(() => list.PdfCommand.Execute(list.LiftInspections.First()), p => p.ReportUri != null);
            // The report is read as text so that its header and a plain-text field can be checked.
            var text = File.ReadAllText(pdf.ReportUri);
            Assert.StartsWith("%PDF", text);
            Assert.Contains("OperatorName: Jamie Ortiz", text);

            var mail = phone.Show<LiftInspectionSendViewModel>(() => pdf.MailCommand.Execute(null));
            // The mark keeps prompts printed before the mail screen from matching.
            var from = phone.Printed.Length;
            // A mixed-case address already passes validation; the lowercase form is what gets
            // added.
            Assert.True(phone.OnMain(() => { mail.NewEmail = "Site.Manager@Northgate.example"; return mail.IsNewEmailValid; }));
            phone.OnMain(() => { mail.NewEmail = "site.manager@northgate.example"; mail.AddEmailCommand.Execute(null); return 0; });
            // Send is repeated until the confirmation prompt is printed, since touches are ignored
            // while the screen is busy.
            phone.TouchUntil(() => mail.SendEmailCommand.Execute(null), () => phone.Printed.IndexOf("Do you want to send the email?", from, StringComparison.Ordinal) >= 0);
            phone.Type("1");
            Assert.NotNull(phone.WaitFor(() => phone.Printed.IndexOf("Lift inspection emailed successfully.", from, StringComparison.Ordinal) >= 0 ? "" : null));
        }

        [Fact]
        public async Task GenerateCsNo_Gsm_AssignsANewCsNumberToTheJob()
        {
            var job = await Job(5002);
            var from = phone.Printed.Length;
            // The returned task is discarded rather than awaited, because the action stops at the
            // format prompt until Answer types a line.
            _ = phone.OnMain<Task>(() => ActionSheetService.GoToAction(ActionTitleConsts.GenerateCsNo.Text, null, job));
            Answer(from, "Please select format", "2");
            // The form is used only after its panel list has loaded.
            var form = phone.WaitFor(() => App.CurrentViewModel is CSGenerateAlarmNetViewModel vm && vm.PanelsStrings.Any() ? vm : null);

            phone.OnMain(() =>
            {
                form.SelectedCallCenter = form.CallCenters.Last();
                form.SelectedPanel = form.PanelsStrings.First();
                form.MacId = "A1B2C3";
                form.Crc = "7F3E";
                return 0;
            });
            Assert.True(phone.OnMain(() => form.IsPageValid));
            phone.OnMain(() => { form.GenerateScNoCommand.Execute(null); return 0; });
            // Both answers search from the same mark; the second prompt is printed only after the
            // first is answered.
            Answer(from, "Create and Assign CS#?", "1");
            Answer(from, "was generated and assigned to job #:5002", "1");

            var jobs = DependencyResolutionManager.Resolve<IJobServiceClient>();
            // The job holds a new CS number once the server's csno starts with "A".
            Assert.NotNull(await Until(() => jobs.GetTechJob(5002), j => j.csno.StartsWith("A")));
        }

        [Fact]
        public async Task GenerateApNo_ForASystemWithoutZones_GivesItsNumber()
        {
            var job = await Job(5012);
            var ap = Open<GenerateApNoViewModel>(ActionTitleConsts.GenerateApNo.Text, job);
            // The button's condition is awaited because the screen loads the system before it
            // allows generating.
            Assert.NotNull(phone.WaitFor(() => ap.CanGenerateApNo ? ap : null));

            var from = phone.Printed.Length;
            phone.OnMain(() => { ap.GenerateApNoCommand.Execute(null); return 0; });
            Answer(from, "was successfully generated", "1");
        }

        [Fact]
        public async Task GenerateApNo_TestingZones_MarksThemAndSaysWhichMissedTheSignal()
        {
            var job = await Job(5001);
            var ap = Open<GenerateApNoViewModel>(ActionTitleConsts.GenerateApNo.Text, job);
            // Testing is only allowed once the screen has loaded the zones.
            Assert.NotNull(phone.WaitFor(() => ap.CanTestZones ? ap : null));

            var from = phone.Printed.Length;
            phone.OnMain(() => { ap.TestZonesCommand.Execute(null); return 0; });
            Answer(from, "Some of the zones didn't receive a signal", "1");
            Assert.All(ap.Zones, zone => Assert.Equal(2, zone.Color));
            // After a failed test the number can no longer be generated.
            Assert.False(ap.CanGenerateApNo);
        }

        [Fact]
        public async Task FireWatch_IsStartedWithAReasonAndStopped()
        {
            var job = await Job(5003);
            var service = DependencyResolutionManager.Resolve<IFireWatchServiceClient>();
            var watch = Open<FireWatchViewModel>(ActionTitleConsts.FireWatch.Text, job);
            // Hidden stop fields are the state before a watch starts; the same command then starts
            // the watch.
            phone.WaitFor(() => watch.StopFieldStatus == ViewStatus.Hidden ? watch : null);
            phone.OnMain(() =>
            {
                watch.License = "FW-20931";
                watch.DurationByDay = "2";
                watch.Reason = "Sprinkler riser valve shut";
                watch.InOutServiceCommand.Execute(null);
                return 0;
            });
            // A positive Id means the server has recorded the started watch.
            var started = await Until(() => service.GetFireWatchAsync(5003, 101, 1), f => f.Id > 0);
            Assert.Equal("Sprinkler riser valve shut", started.Issue);
            Assert.Null(started.TimeEnd);

            // Submitting returns to the job page, and the tool is opened again from there.
            phone.WaitFor(() => App.CurrentViewModel as TechJobViewModel);
            watch = Open<FireWatchViewModel>(ActionTitleConsts.FireWatch.Text, job);
            // The stop fields become visible once a watch is running, and the same command now
            // stops it.
            phone.WaitFor(() => watch.StopFieldStatus == ViewStatus.Normal ? watch : null);
            phone.OnMain(() => { watch.InOutServiceCommand.Execute(null); return 0; });
            Assert.NotNull(await Until(() => service.GetFireWatchAsync(5003, 101, 1), f => f.TimeEnd != null));
        }

        [Fact]
        public async Task MdnUpgradeOffer_IsAnswered_AndCompletedWhenTheJobIsCleared()
        {
            var job = await Job(5011);
            // The offer screen is opened with the job marked on-site.
            job.EmployeeStatus = "On-site";
            var offers = Open<MdnUpgradeOfferViewModel>(ActionTitleConsts.MdnUpgradeOffer.Text, job);
            // The offers are read only once the screen is no longer busy.
            var declined = phone.WaitFor(() => offers.IsBusy ? null : offers.OffersList?.FirstOrDefault(o => o.ResId == "MDN-DEC"));
            phone.OnMain(() => { offers.UpdateSelectedItem(declined); offers.SubmitOfferCommand.Execute(null); return 0; });

            var resolutions = DependencyResolutionManager.Resolve<IResolutionServiceClient>();
            Assert.NotNull(await Until(() => resolutions.GetAnswer3GOfferAsync(5011), a => a.ResId == "MDN-DEC"));

            // Clearing the job (without a signature) completes the answered offer.
            var page = phone.WaitFor(() => App.CurrentViewModel as TechJobViewModel);
            // The mark keeps earlier prompts from matching the signature question.
            var from = phone.Printed.Length;
            phone.OnMain(() => { page.SelectedStatus = "Cleared"; page.SubmitCommand.Execute(null); return 0; });
            Answer(from, "A signature is required before clearing the job.", "2");

            var jobs = DependencyResolutionManager.Resolve<IJobServiceClient>();
            Assert.NotNull(await Until(() => jobs.GetTechJob(5011), j => j.Is3GOfferCompleted));
        }

        [Fact]
        public async Task Clearing_ATestClearedFromItsPopupNoLongerHoldsTheJob()
        {
            var job = await Job(5003);
            Assert.True(job.SystemsInTest);
            var page = phone.WaitFor(() => App.CurrentViewModel as TechJobViewModel);
            var from = phone.Printed.Length;
            // A tap is turned away while the page is busy, so Cleared is submitted until it asks.
            phone.TouchUntil(() => { page.SelectedStatus = "Cleared"; page.SubmitCommand.Execute(null); },
                () => phone.Printed.IndexOf("A signature is required", from, StringComparison.Ordinal) >= 0);
            // Including the trailing "answer:" makes the match fall on the prompt itself, not on
            // other output with the same words.
            Answer(from, "A signature is required before clearing the job.\n  answer:", "2");
            Answer(from, "still on test.\n  Do you want to clear the test?\n  answer:", "1");

            // Answering 1 to the test question opens the place-on-test menu, which is awaited
            // until its systems have loaded.
            var tests = phone.WaitFor(() => App.CurrentViewModel is PlaceOnTestMenuViewModel m && m.Systems?.Count > 0 ? m : null);
            // A fresh mark is needed because the earlier prompt also contained "Do you want to
            // clear the test?".
            from = phone.Printed.Length;
            phone.OnMain(() => { tests.ClearTestCommand.Execute(tests.Systems.Single()); return 0; });
            Answer(from, "Clear test\n  Do you want to clear the test?\n  answer:", "1");
            // This polls the object Job returned, which the page was opened with, not a new server
            // read.
            Assert.NotNull(phone.WaitFor(() => job.SystemsInTest ? null : job));
        }

        /// <summary>The Add part screen of the job's parts.</summary>
        AddJobPartViewModel AddPart(TechJobModel job)
        {
            // The add screen is reached the way a technician reaches it: from the parts list of
            // the job.
            var parts = Open<JobPartsViewModel>(ActionTitleConsts.ViewJobParts.Text, job);
            return phone.Show<AddJobPartViewModel>(() => parts.AddJobPartCommand.Execute(null));
        }

        [Fact]
        public async Task AddPart_ShowsOneSave()
        {
            AddPart(await Job(5001));
            // Exactly one toolbar item titled Save may be on the add screen.
            Assert.Single(phone.OnMain(() => App.CurrentPage.ToolbarItems.Where(item => item.Text == "Save").ToList()));
        }

        [Fact]
        public async Task AddPart_TheIssueTypePickerListsTheTypesNames()
        {
            var add = AddPart(await Job(5001));
            var types = phone.WaitFor(() => add.ManufacturerIssueTypeModels);
            // The picker is found by comparing its ItemsSource to the loaded list by reference;
            // its Items hold the display names.
            Assert.Contains("Dead on arrival", phone.OnMain(() =>
                Descendants(App.CurrentPage).OfType<Picker>().Single(picker => picker.ItemsSource == types).Items.ToList()));
        }

        [Fact]
        public async Task AddPart_LabourKeepsItsQuantityOpen()
        {
            var add = AddPart(await Job(5001));
            // Job items are synced into local storage first, so the labour list has entries to
            // show.
            await BackgroundItemsSyncer.SyncJobItems<JobItemsSynchronizer>();
            var labour = phone.Show<LaborsViewModel>(() => add.GoToActionCommand.Execute(ActionTitleConsts.SelectLabor));
            var hour = phone.WaitFor(() => labour.UIJobItems?.OfType<JobItemModel>().FirstOrDefault(item => item.Code == "LAB-HR"));
            phone.OnMain(() => { labour.SelectJobItemCommand.Execute(hour); return 0; });

            // Choosing the hourly labour item sets the billing code to LABOR, and the quantity
            // stays editable.
            Assert.NotNull(phone.WaitFor(() => add.billing_code == "LABOR" ? add : null));
            Assert.True(add.IsQuantityEnabled);
        }

        [Fact]
        public async Task AddPart_AnItemFromTheTruckIsPriced()
        {
            var add = AddPart(await Job(5001));
            var items = phone.Show<JobItemsViewModel>(() => add.GoToActionCommand.Execute(ActionTitleConsts.SelectJobPartItem));
            var detector = phone.WaitFor(() => items.UIJobItems?.OfType<TruckItemModel>().FirstOrDefault(item => item.Item_No == "PIR-100"));
            phone.OnMain(() => { items.SelectJobItemCommand.Execute(detector); return 0; });

            // Picking the truck item fills in its unit price.
            Assert.NotNull(phone.WaitFor(() => add.unit_price == 64m ? add : null));
        }

        [Fact]
        public async Task PartsList_ShowsThePartsSystemConfigurationItem()
        {
            var parts = Open<JobPartsViewModel>(ActionTitleConsts.ViewJobParts.Text, await Job(5006));
            var battery = phone.WaitFor(() => parts.JobParts?.FirstOrDefault(part => part.item_no == "BAT-12V7"));
            // A standalone JobPartView bound to the part is enough to read the system
            // configuration label, without opening a screen.
            Assert.Equal("BAT-12V7", phone.OnMain(() => new JobPartView { BindingContext = battery }.Children.OfType<FixedTitleLabel>()
                .Single(label => label.Title == Texts.JobPartSystemConfiguration).Text));
        }

        /// <summary>
        /// A depth-first walk over logical children in which each child comes before its own
        /// descendants; the starting element itself is left out.
        /// </summary>
        internal static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));
    }
}
