/*
 * Drives the mobile app through a shared phone host to test signature capture. Each test logs in,
 * fetches a job from the job service, opens a screen on the main thread, and answers the host's
 * printed prompts by typing lines. The mark field records how far the printed output has been
 * read: LogInAndGetJob resets it, and each Answer moves it past the matched text, so prompts must
 * appear in the order given. Clearing is started through StartClearing without awaiting it, so its
 * prompts can be answered while it runs; ClearJob then confirms the clear and checks the statuses
 * on the server.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Pages.Job;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.JobStatus;
using Xamarin.Forms;
using Xunit;

namespace TechPortal.Tests
{
    /// <summary>
    /// Signatures drawn on the host's pad: the arrival signature after the JHA form, a job cleared with
    /// the customer's signature, one cleared when the customer cannot sign, and the COC's kept when Clear is
    /// answered No.
    /// </summary>
    public class SignatureTests
    {
        /// <summary>
        /// One host instance is shared by every test, so its printed output keeps growing across
        /// them.
        /// </summary>
        readonly Phone phone = Phone.Instance;
        /// <summary>
        /// Offset into phone.Printed before which output has already been matched; searches start
        /// here so an earlier prompt is never matched twice.
        /// </summary>
        int mark;

        [Fact]
        public async Task TheJhaFormForOnSiteOpensTheArrivalSignature_DrawnAndSent()
        {
            var job = await LogInAndGetJob(5010);
            await phone.OnMain(() => App.CurrentViewModel.ShowModalNavViewModelAsync<JhaFormForOnsiteStatusViewModel>(null, job));
            var form = phone.WaitFor(() => phone.TopPage as JhaFormPage);
            Thread.Sleep(2500); // the technician fills the form; the form's submit then closes it
            // Closing the form's view model is what leads on to the arrival signature page checked
            // below.
            await phone.OnMain(() => ((JhaFormForOnsiteStatusViewModel)form.BindingContext).CloseModalAsync());

            Assert.IsType<JobSignatureArrivalForOnsiteStatusViewModel>(phone.WaitFor(() => phone.TopPage as JobSignaturePage)?.BindingContext);
            Answer("[1] signature pad: blank", "1 sign");
            Answer("[3] button: Done", "3");
            Answer("Signature sent successfully.");
            // Reads the locally stored signature entities for the logged-in employee; a
            // synchronized entry with type ARV shows the arrival signature reached the server.
            var sent = (await App.DataClient.GetEntitiesByType(nameof(JobSignatureLocal), App.empNo)).Select(e => e.GetEntity<JobSignatureLocal>());
            Assert.Contains(sent, s => s.JobNo == job.JobNo && s.JobSignatureType == "ARV" && s.EntityStatus == EntityStatus.Synchronized);
        }

        [Fact]
        public async Task ClearingAsksForTheSignature_DrawnItClearsTheJob()
        {
            var job = await LogInAndGetJob(5010);
            // Left unawaited because clearing waits on the prompt below, which is answered while
            // the task runs.
            var asked = StartClearing(job);
            Answer("A signature is required before clearing the job.", "1");
            // Redirected means clearing stopped for the missing signature and moved on to the
            // signature page instead of clearing.
            Assert.Equal(UpdateStatusResult.Redirected, await asked);

            Answer("[2] signature pad: blank", "2 sign");
            Answer("[4] button: Done", "4");
            Answer("answer: 1 = Accept", "1");
            Answer("Signature sent successfully.");
            await ClearJob(job);
            Assert.True(await DependencyResolutionManager.Resolve<IJobServiceClient>().HasSignature(job.JobNo));
        }

        [Fact]
        public async Task CustomerCannotSign_TakesAComment_AndTheJobClears()
        {
            var job = await LogInAndGetJob(5008);
            await phone.OnMain(() => ActionSheetService.GoToAction(ActionTitleConsts.CocFormOrSignature.Text, null, job));
            Answer("[1] switch: off", "1");
            Answer("[1] switch: on", "3");
            Answer("Comments are required.", "1");
            Answer("[alert] OK", "2 Customer away");
            Answer("Tap to enter\": Customer away", "3");
            // The lambda yields null while the signature page is on top and "" once it is gone, so
            // this waits for the page to close.
            Assert.NotNull(phone.WaitFor(() => phone.TopPage is JobSignaturePage ? null : ""));

            await ClearJob(job);
            var comments = await DependencyResolutionManager.Resolve<IEventHistoryServiceClient>().GetJobComments(job.JobNo);
            Assert.Contains(comments, comment => comment.Text == "Customer away");
            // A fresh log-in asks the server: the resolution stands for the signature there too.
            Assert.True(await DependencyResolutionManager.Resolve<IJobServiceClient>().HasSignature(job.JobNo));
        }

        [Fact]
        public async Task CocForm_ClearAnsweredNo_KeepsTheSignatureThatIsSent()
        {
            // Logs in as a different technician and maps the job to the UI model, the form the
            // action sheet receives from the job page.
            var job = global::AutoMapper.Mapper.Map<TechJobUiModel>(await LogInAndGetJob(5005, "5550101001", "1234")); // as the job page holds it
            await phone.OnMain(() => ActionSheetService.GoToAction(ActionTitleConsts.CocFormOrSignature.Text, null, job));
            // Waits, from the current mark, for a COC form view model whose form has loaded.
            Assert.NotNull(phone.Shown<CocFormViewModel>(mark, form => form.CocForm != null));
            phone.Type("2");
            phone.Type("3");
            phone.Type("5");
            Answer("[2] signature pad: blank", "2 sign");
            Answer("[3] button: Clear", "3");
            Answer("Do you want to clear the signature?", "2");
            Answer("[alert] No");
            Thread.Sleep(1000); // the screen turns away a tap within 0.8 s of the last one (MultiTapProtector)
            phone.Type("4");
            Answer("COC form sent successfully.");
            Assert.True(await DependencyResolutionManager.Resolve<IJobServiceClient>().HasSignature(job.JobNo));
        }

        async Task<TechJobModel> LogInAndGetJob(int jobNo, string phoneNo = "5550101002", string pin = "5678")
        {
            await phone.LogInAs(phoneNo, pin);
            // Output printed during log-in is skipped by starting the mark at the current end.
            mark = phone.Printed.Length;
            Thread.Sleep(2500); // a view model pushes no page within 2 s of the last one it pushed appearing
            return await DependencyResolutionManager.Resolve<IJobServiceClient>().GetTechJob(jobNo);
        }

        /// <summary>Waits until the host has printed the text, then types the line.</summary>
        void Answer(string printed, string line = null)
        {
            // The condition yields "" once the text appears at or after mark, so a null result
            // from the wait fails the test.
            Assert.NotNull(phone.WaitFor(() => phone.Printed.IndexOf(printed, mark, StringComparison.Ordinal) >= 0 ? "" : null));
            // Moves mark to just past the match: with mark 100 and a 10-character prompt found at
            // 120, mark becomes 130.
            mark = phone.Printed.IndexOf(printed, mark, StringComparison.Ordinal) + printed.Length;
            if (line != null)
                phone.Type(line);
        }

        /// <summary>The cleared status, with what it needs read as the job page reads it.</summary>
        Task<UpdateStatusResult> StartClearing(TechJobModel job) => phone.OnMain(async () =>
        {
            // Both requirement flags are read before the status is set, since SetClearedStatus
            // decides its path from them.
            var requirements = new ClearedStatusModel
            {
                HasCocOrSignature = await SetStatusService.CheckSignature(job.JobNo, job.seqNo, App.empNo),
                AllJobPartsAreConsumed = await SetStatusService.CheckPartsComplete(job.JobNo),
            };
            // Narrows the job's sequence number to short, as the local status entity stores it.
            var status = new EmployeeStatusLocal { JobNo = job.JobNo, seqNo = (short)job.seqNo, newStatus = "Cleared", jobLevel = job.joblevel_no };
            // The remaining optional arguments are passed as null, and the callback ignores
            // whatever it is given.
            return await SetStatusService.SetClearedStatus(job, status, requirements, null, null, null, null, null, null, _ => { });
        });

        async Task ClearJob(TechJobModel job)
        {
            Thread.Sleep(2500); // as above: Cleared is pressed again a while after the last page
            var cleared = StartClearing(job);
            Answer("Do you want to clear the job?", "1");
            Answer("== StatusNotificationsPage", "1");
            // Continue is returned once the clear has been confirmed and gone through, unlike the
            // Redirected result when a signature is missing.
            Assert.Equal(UpdateStatusResult.Continue, await cleared);
            var server = await DependencyResolutionManager.Resolve<IJobServiceClient>().GetTechJob(job.JobNo);
            // Compares both server statuses in one assertion as a tuple.
            Assert.Equal(("Cleared", "Cleared"), (server.EmployeeStatus, server.JobStatus));
        }
    }
}
