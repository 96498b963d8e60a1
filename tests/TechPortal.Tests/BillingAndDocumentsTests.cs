/*
 * Drives job 5004's billing, payment, receipt, document-upload and image screens, opening each
 * through ActionSheetService.GoToAction just as the job page's Actions menu does. Every test logs
 * in with the same phone number and PIN, then fills in the screen's view model on the main thread
 * and taps its commands. Results are read back from the view models, from the service clients
 * resolved from DependencyResolutionManager, or from the text the phone has printed. Dialogs are
 * answered by typing a choice once their question shows up in Phone.Printed after a mark taken
 * just before the tap. Because the printed text keeps growing on the one shared phone, searching
 * from the mark keeps an earlier copy of the same question from passing the wait.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Models.UI.SendImage;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.Payments;
using TelnoTor.Mobile.MelleMex.ViewModels.Print;
using TelnoTor.Mobile.MelleMex.ViewModels.SendImage;
using Xamarin.Forms;
using Xunit;

namespace TechPortal.Tests
{
    /// <summary>
    /// Job 5004's billing, payment, receipt and document screens, each opened from the job's Actions menu.
    /// </summary>
    public class BillingAndDocumentsTests
    {
        /// <summary>
        /// The phone that every test class shares, so its printed text also holds what earlier
        /// tests printed.
        /// </summary>
        readonly Phone phone = Phone.Instance;

        /// <summary>
        /// Logging in comes first, so the job client resolved next reads job 5004 for a signed-in
        /// technician; every test gets its job through here.
        /// </summary>
        async Task<TechJobModel> JobAsync()
        {
            await phone.LogInAs("5550101001", "1234");
            return await DependencyResolutionManager.Resolve<IJobServiceClient>().GetTechJob(5004);
        }

        /// <summary>The action's screen, opened as the job page's Actions menu opens it, once ready.</summary>
        TViewModel Open<TViewModel>(ActionItem action, TechJobModel job, Func<TViewModel, bool> ready) where TViewModel : BaseViewModel =>
            phone.Show(() => ActionSheetService.GoToAction(action.Text, null, job), ready);

        /// <summary>Answers the question once it is printed after the mark (what had been printed before the tap).</summary>
        void Answer(int mark, string question, string answer)
        {
            // WaitFor is handed a non-null value only once the question appears at or after the
            // mark, so the assertion fails if the question never shows.
            Assert.NotNull(phone.WaitFor(() => phone.Printed.IndexOf(question, mark, StringComparison.Ordinal) >= 0 ? "" : null));
            System.Threading.Thread.Sleep(500); // the question is printed before it waits for its answer
            phone.Type(answer);
        }

        /// <summary>
        /// Unlike Answer, this searches the whole printed text, so it also passes on text printed
        /// by an earlier step.
        /// </summary>
        void Printed(string text) => Assert.NotNull(phone.WaitFor(() => phone.Printed.Contains(text) ? "" : null));

        [Fact]
        public async Task TheBillingSummaryTotalsTheJobsParts()
        {
            // The screen counts as ready only once the summary has loaded and both of the job's
            // parts are listed; summing before then would total a partial list.
            var summary = Open<BillingSummaryViewModel>(ActionTitleConsts.BillingSummary, await JobAsync(),
                vm => vm.billingSummary != null && vm.JobParts?.Count == 2);

            // Each part adds its charged amount times its quantity, less its discount: a part
            // charged 100 with quantity 2 and a 25 discount adds 175.
            var parts = phone.OnMain(() => summary.JobParts.Sum(p => p.charged_amount * p.quantity - p.disc_amt));
            // The parts must total 375, the summary's parts total must match that sum, and the
            // amount due must be exactly those parts plus the summary's tax.
            Assert.Equal(375m, parts);
            Assert.Equal(parts, summary.billingSummary.TotalParts);
            Assert.Equal(parts + summary.billingSummary.Tax, summary.billingSummary.TotalAmountDue);
        }

        [Fact]
        public async Task APaymentKeyedInWithoutAnAmountIsRefusedThenSignedAndListed()
        {
            var summary = Open<BillingSummaryViewModel>(ActionTitleConsts.BillingSummary, await JobAsync(), vm => vm.billingSummary != null);
            // The add-payment screen counts as open once its Payments list holds three entries.
            var payment = phone.Show<AddPaymentViewModel>(() => summary.AddPaymentCommand.Execute(null), vm => vm.Payments.Count == 3);

            // A check payment with an amount of zero must be refused, so Next is tapped again
            // until the amount error shows.
            phone.OnMain(() => { payment.Amount = 0; payment.PaymentType = "Check"; payment.CheckNumber = "2071"; return 0; });
            phone.TouchUntil(() => payment.NextCommand.Execute(null), () => payment.IsAmountErrorVisible);
            // An amount of 150 differs from the amount due, so Next asks for confirmation instead
            // of moving straight on.
            phone.OnMain(() => payment.Amount = 150m);
            var mark = phone.Printed.Length;
            // The mark taken before the tap keeps an older copy of this question from ending the
            // wait; typing 1 then answers it.
            phone.TouchUntil(() => payment.NextCommand.Execute(null),
                () => phone.Printed.IndexOf("is different than the amount due", mark, StringComparison.Ordinal) >= 0);
            phone.Type("1");

            // The signature screen has to be one shown after the mark, that is, opened by this
            // confirmation.
            var signature = phone.Shown<JobSignaturePaymentViewModel>(mark);
            phone.OnMain(() =>
            {
                // The pad sits inside the layout named Signature on the top page, and Single fails
                // unless exactly one pad is found there.
                var pad = ((Layout<View>)phone.TopPage.FindByName<View>("Signature")).Children.OfType<SignaturePad.Forms.SignaturePadView>().Single();
                // Twelve points run from (10,40) to (65,42), x stepping by 5 and y cycling 40, 41,
                // 42 through i % 3, which gives the pad a drawn stroke.
                pad.AddStroke(Enumerable.Range(0, 12).Select(i => new Point(10 + i * 5, 40 + i % 3)));
                return 0;
            });
            // The toolbar button only turns on after the stroke, so the save below waits for it.
            Assert.NotNull(phone.WaitFor(() => signature.IsToolbarButtonEnabled ? "" : null));
            mark = phone.Printed.Length;
            // Saving asks about the terms and then about the payment; each answer waits for its
            // own question after a fresh mark.
            phone.OnMain(() => { signature.ToolbarItemCommand.Execute(null); return 0; });
            Answer(mark, "[alert] Terms", "1");
            mark = phone.Printed.Length;
            Answer(mark, "[alert] Payment", "1");

            // The payment service must now hold a payment for job 5004 of 150 under check number
            // 2071.
            var paid = await DependencyResolutionManager.Resolve<IPaymentServiceClient>().GetJobPayment(5004);
            Assert.Contains(paid, p => p.amt == 150m && p.check_no == "2071");
            // The billing summary shown after the last answer must count at least one payment, and
            // its Payments screen must list the 150.
            summary = phone.Shown<BillingSummaryViewModel>(mark, vm => vm.PaymentsCount > 0);
            Assert.Contains(phone.Show<JobPaymentsViewModel>(() => summary.PaymentsCommand.Execute(null), vm => vm.Payments?.Count > 0).Payments,
                p => p.Amount == 150m);
        }

        [Fact]
        public async Task AJobsPaymentsAreStoredOnceAndListedForThatJobAlone()
        {
            // Called here only to log in.
            await JobAsync();
            // Builds a payments screen for a job directly, as employee 101, and returns its list
            // once that list has loaded.
            List<JobPaymentUiModel> Listed(int jobNo)
            {
                var payments = phone.OnMain(() => new JobPaymentsViewModel(new TechJobModel { JobNo = jobNo, EmpNo = 101 }, null));
                return phone.WaitFor(() => payments.Payments);
            }

            // Opening job 5006's payments twice must store one payment for it locally, not one
            // copy per load.
            Listed(5006);
            Listed(5006);
            Assert.Single(await App.DataClient.Get<JobPaymentModel>(p => p.JobNo == 5006));
            // Job 5001's list must come back empty, so payments stored for 5006 are listed for
            // that job alone.
            Assert.Empty(Listed(5001));
        }

        [Fact]
        public async Task TheReceiptIsSentToAnAddedAndEditedAddress()
        {
            // The send screen is ready once its three addresses have loaded.
            var send = Open<SendReceiptViewModel>(ActionTitleConsts.ServiceReceiptPdf, await JobAsync(), vm => vm.Emails.Count == 3);
            var add = phone.Show<SendReceiptAddEmailViewModel>(() => send.AddEmailCommand.Execute(null));
            var mark = phone.Printed.Length;
            // The address is typed and saved in one main-thread step; the mark makes Shown wait
            // for the send screen that comes back after the save with a fourth address.
            phone.OnMain(() => { add.Text = "gatehouse@northgate.example"; add.SaveCommand.Execute(null); return 0; });
            // The newly added address is taken from the end of the list.
            var added = phone.Shown<SendReceiptViewModel>(mark, vm => vm.Emails.Count == 4).Emails.Last();

            // The edit works on that same entry object, so the check after saving reads
            // added.Email without reloading the list.
            var edit = phone.Show<SendReceiptEditEmailViewModel>(() => send.EditEmailCommand.Execute(added));
            mark = phone.Printed.Length;
            phone.OnMain(() => { edit.Text = "gate.office@northgate.example"; edit.SaveCommand.Execute(null); return 0; });
            phone.Shown<SendReceiptViewModel>(mark, vm => vm.IsValid);
            Assert.Equal("gate.office@northgate.example", added.Email);

            // The receipt screen is ready once it has a report file, and that file's text must
            // name job 5004.
            var receipt = phone.Show<ServiceReceiptViewModel>(() => send.SendEmailCommand.Execute(null), vm => !string.IsNullOrEmpty(vm.ReportUri));
            Assert.Contains("Service receipt - job 5004", File.ReadAllText(receipt.ReportUri));
            mark = phone.Printed.Length;
            // Sending asks for confirmation before it reports success.
            phone.OnMain(() => { receipt.SendEmailCommand.Execute(null); return 0; });
            Answer(mark, "Send to the selected emails?", "1");
            Printed("Email for receipt sent successfully");
        }

        [Fact]
        public async Task AJobAndASiteDocumentAreUploaded()
        {
            var job = await JobAsync();
            // A small text file in the temp folder; the success messages below are matched by its
            // file name.
            var file = Path.Combine(Path.GetTempPath(), "wiring-5004.txt");
            File.WriteAllText(file, "Gate reader wiring");

            // The screen waits for its categories to load, since a category is chosen from them
            // below.
            var jobDoc = Open<UploadJobDocViewModel>(ActionTitleConsts.UploadDocument, job, vm => vm.CategoriesNames?.Count > 0);
            Console.SetIn(new StringReader(file)); // the device's file picker reads the path typed
            phone.OnMain(() => { jobDoc.SelectedCategory = "Installation docs"; jobDoc.Comments = "As installed"; jobDoc.SelectCommand.Execute(null); return 0; });
            // An upload is only tried once the picked file has loaded.
            Assert.NotNull(phone.WaitFor(() => jobDoc.FileLoaded ? "" : null));
            // The upload is repeated until the message names both the file and job 5004.
            phone.TouchUntil(() => jobDoc.UploadCommand.Execute(null), () => phone.Printed.Contains("Document wiring-5004.txt uploaded to job 5004"));

            // The site screen repeats the same steps for the job's site, and its message names
            // site 3003.
            var siteDoc = Open<UploadSiteDocViewModel>(ActionTitleConsts.UploadSiteDocument, job, vm => vm.CategoriesNames?.Count > 0);
            // A fresh reader is needed because the first pick already read the path from the
            // previous one.
            Console.SetIn(new StringReader(file));
            phone.OnMain(() => { siteDoc.SelectedCategory = "Others"; siteDoc.Comments = "Floor plan"; siteDoc.SelectCommand.Execute(null); return 0; });
            Assert.NotNull(phone.WaitFor(() => siteDoc.FileLoaded ? "" : null));
            phone.TouchUntil(() => siteDoc.UploadCommand.Execute(null), () => phone.Printed.Contains("Document wiring-5004.txt uploaded to site 3003"));
        }

        /// <summary>The image screen with a photo of the device's pictures added and selected.</summary>
        async Task<SendImageViewModel> ImageSelectedAsync()
        {
            // The pictures folder is created if it is missing, and the image bytes are written
            // there as reader-5004.png for AddImageCommand to find.
            var pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.Create);
            File.WriteAllBytes(Path.Combine(pictures, "reader-5004.png"), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));

            // The image screen is ready once its categories have loaded.
            var send = Open<SendImageViewModel>(ActionTitleConsts.AddImage, await JobAsync(), vm => vm.Categories?.Any() == true);
            // Added images appear as StringImageSource entries; selecting uses Single, so exactly
            // one added image must be present.
            phone.TouchUntil(() => send.AddImageCommand.Execute(null), () => send.ImagesSource.OfType<StringImageSource>().Any());
            phone.TouchUntil(() => send.SelectImageCommand.Execute(send.ImagesSource.OfType<StringImageSource>().Single()), () => send.SelectedImage != null);
            return send;
        }

        [Fact]
        public async Task AnImagesSavedCommentTurnsItsButtonToEdit()
        {
            var send = await ImageSelectedAsync();
            var retitled = false;
            // The handler records whether the button title was ever raised as changed, not only
            // what it reads at the end.
            send.PropertyChanged += (sender, e) => retitled |= e.PropertyName == nameof(send.AddEditCommentsButtonTitle);
            var comment = phone.Show<ImageCommentViewModel>(() => send.AddEditCommentsCommand.Execute(null));
            var mark = phone.Printed.Length;
            phone.OnMain(() => { comment.Text = "New reader at the gate"; comment.SaveCommand.Execute(null); return 0; });

            // Shown waits for the image screen to return after the save with a valid comment.
            phone.Shown<SendImageViewModel>(mark, vm => vm.CommentIsValid);
            Assert.True(retitled);
            // Both a change notification and the final EDIT title are required.
            Assert.Equal("EDIT", send.AddEditCommentsButtonTitle);
        }

        [Fact]
        public async Task AnImageIsSentForTheJob()
        {
            var send = await ImageSelectedAsync();
            var image = send.SelectedImage;
            phone.OnMain(() =>
            {
                // First fails unless some category is named Device.
                image.Category = send.Categories.First(c => c.Name == "Device");
                image.Description = new ImageDescriptionUiModel { Description = "Installed device" };
                image.Comments = "New reader at the gate";
                return 0;
            });
            // The send is repeated until the upload message names the image and job 5004.
            phone.TouchUntil(() => send.SendImagesCommand.Execute(null), () => phone.Printed.Contains("reader-5004.png uploaded to job 5004"));
        }
    }
}
