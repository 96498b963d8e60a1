/*
 * Turns an action-sheet choice into navigation. GoToAction builds a table from each action's title
 * text to a delegate, then runs only the delegate whose key equals the chosen text. Most screens
 * get onClose and the whole args array; some get the job taken from args, a clone of it, or a view
 * model built right here. GoToCsNoFormat and ShowSupportMenu first ask a follow-up question
 * through PopupService, then navigate according to the answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.CsNo;
using TelnoTor.Mobile.MelleMex.ViewModels.Environment;
using TelnoTor.Mobile.MelleMex.ViewModels.Inventory;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.JobParts;
using TelnoTor.Mobile.MelleMex.ViewModels.JobStatus;
using TelnoTor.Mobile.MelleMex.ViewModels.Print;
using TelnoTor.Mobile.MelleMex.ViewModels.SendImage;
using TelnoTor.Mobile.MelleMex.ViewModels.Systems;

namespace TelnoTor.Mobile.MelleMex.Helper.DataServices
{
    /// <summary>
    /// Opens the screen an action (an ActionTitleConsts text) stands for, from the current view
    /// model, handing it the onClose callback and the arguments. An unknown action does nothing.
    /// </summary>
    static class ActionSheetService
    {
        /// <summary>
        /// Returns the navigation task so callers can await it; a null or unknown action gives an
        /// already completed task. Titles must be distinct: the index initializer assigns keys in
        /// turn, so a repeated title would silently replace the earlier entry.
        /// </summary>
        public static Task GoToAction(string action, Action<object[]> onClose = null, params object[] args)
        {
            // Read once, before the table is built; every delegate in it navigates from this
            // instance.
            var navigation = App.CurrentViewModel;
            // This is the first TechJobModel in args, or null when args is null or holds none.
            // Without a job, the panel location, cross street and subdivision entries fall back to
            // empty text. The work order entry reads the job's numbers directly, so it needs a job
            // in args.
            var job = args?.OfType<TechJobModel>().FirstOrDefault();

            // The table is rebuilt on every call. The lambdas only capture navigation, job,
            // onClose and args, so no screen is created until one of them runs. The JHA form, add
            // contact, add comment and CoC/signature entries use ShowModalNavViewModelAsync
            // instead of ShowViewModelAsync.
            var actions = new Dictionary<string, Func<Task>>
            {
                [ActionTitleConsts.AddImage.Text] = () => navigation.ShowViewModelAsync<SendImageViewModel>(onClose, args),
                [ActionTitleConsts.BillingSummary.Text] = () => navigation.ShowViewModelAsync<BillingSummaryViewModel>(onClose, args),
                [ActionTitleConsts.ESign.Text] = () => navigation.ShowViewModelAsync<ESignViewModel>(onClose, args),
                [ActionTitleConsts.ServiceReceiptPdf.Text] = () => navigation.ShowViewModelAsync<SendReceiptViewModel>(onClose, args),
                // The work order takes the job's numbers; sending it reads the job.
                [ActionTitleConsts.СciWorkOrder.Text] = () => navigation.ShowViewModelAsync(new PrintReportViewModel(job.JobNo, job.custNo ?? 0, job.SiteNo) { techJob = job }),
                [ActionTitleConsts.UploadDocument.Text] = () => navigation.ShowViewModelAsync<UploadJobDocViewModel>(onClose, args),
                [ActionTitleConsts.UploadSiteDocument.Text] = () => navigation.ShowViewModelAsync<UploadSiteDocViewModel>(onClose, args),
                [ActionTitleConsts.CreateJob.Text] = () => navigation.ShowViewModelAsync<CreateJobViewModel>(onClose, args),
                [ActionTitleConsts.Inventory.Text] = () => navigation.ShowViewModelAsync<TruckItemsViewModel>(onClose, args),
                [ActionTitleConsts.ViewJobParts.Text] = () => navigation.ShowViewModelAsync<JobPartsViewModel>(onClose, args),
                [ActionTitleConsts.PreviousJobComments.Text] = () => navigation.ShowViewModelAsync<PreviousJobsCommentsViewModel>(onClose, args),
                [ActionTitleConsts.SiteNotes.Text] = () => navigation.ShowViewModelAsync<SiteNotesViewModel>(onClose, args),
                [ActionTitleConsts.Contacts.Text] = () => navigation.ShowViewModelAsync<ContactsViewModel>(onClose, args),
                [ActionTitleConsts.Resolutions.Text] = () => navigation.ShowViewModelAsync<SelectedResolutionsViewModel>(onClose, args),
                [ActionTitleConsts.SystemConfiguration.Text] = () => navigation.ShowViewModelAsync<SystemConfigurationViewModel>(onClose, args),
                [ActionTitleConsts.SelectJobPartItem.Text] = () => navigation.ShowViewModelAsync<JobItemsViewModel>(onClose, args),
                [ActionTitleConsts.SelectLabor.Text] = () => navigation.ShowViewModelAsync<LaborsViewModel>(onClose, args),
                // The job's own system: the job-only constructor takes the job and the text.
                [ActionTitleConsts.EditPanelLocation.Text] = () => navigation.ShowViewModelAsync(new PanelLocationEditViewModel(job, job?.panelLocation ?? string.Empty)),
                [ActionTitleConsts.Comments.Text] = () => navigation.ShowViewModelAsync<JobCommentsViewModel>(onClose, args),
                [ActionTitleConsts.JobComment.Text] = () => navigation.ShowViewModelAsync<JobCommentViewModel>(onClose, args),
                [ActionTitleConsts.AssignedEmployees.Text] = () => navigation.ShowViewModelAsync<OtherAssigneesViewModel>(onClose, args),
                [ActionTitleConsts.ViewJobHistory.Text] = () => navigation.ShowViewModelAsync<JobHistoryViewModel>(onClose, args),
                [ActionTitleConsts.EditCrossStreet.Text] = () => navigation.ShowViewModelAsync<SiteCrossStreetViewModel>(onClose, job, job?.SiteCrossStreet ?? string.Empty),
                [ActionTitleConsts.EditSubdivision.Text] = () => navigation.ShowViewModelAsync<SiteSubdivisionViewModel>(onClose, job, job?.SiteSubdivision ?? string.Empty),
                [ActionTitleConsts.ViewSiteSystemsList.Text] = () => navigation.ShowViewModelAsync<SiteSystemsListViewModel>(onClose, args),
                // A copy of the job: the system chosen there is that screen's, not the job's.
                [ActionTitleConsts.SystemZoneTemplate.Text] = () => navigation.ShowViewModelAsync<ZoneMenuViewModel>(onClose, ObjectHelper.Clone(job)),
                [ActionTitleConsts.ViewEventHistory.Text] = () => navigation.ShowViewModelAsync<EventHistoryMenuViewModel>(onClose, ObjectHelper.Clone(job)),
                [ActionTitleConsts.PlaceClearTest.Text] = () => navigation.ShowViewModelAsync<PlaceOnTestMenuViewModel>(onClose, args),
                [ActionTitleConsts.JhaForm.Text] = () => navigation.ShowModalNavViewModelAsync<JhaFormViewModel>(onClose, args),
                [ActionTitleConsts.AddContact.Text] = () => navigation.ShowModalNavViewModelAsync<AddContactViewModel>(onClose, args),
                [ActionTitleConsts.AddComment.Text] = () => navigation.ShowModalNavViewModelAsync<AddJobCommentViewModel>(onClose, args),
                // The same choice the cleared status makes: the completion form for installs where
                // the client has it, else the signature.
                [ActionTitleConsts.CocFormOrSignature.Text] = () => job != null && job.IsInstall
                        && ((Configuration.ClientOptions.IsWorkOrderSummaryEnabled && job.IsResidentialCustomer) || Configuration.ClientOptions.AllowCoc)
                    ? navigation.ShowModalNavViewModelAsync<CocFormViewModel>(onClose, job)
                    : navigation.ShowModalNavViewModelAsync<JobSignatureRequiredForClearedStatusViewModel>(onClose, job),
                [ActionTitleConsts.LiftInspection.Text] = () => navigation.ShowViewModelAsync<LiftInspectionListViewModel>(onClose, args),
                [ActionTitleConsts.GenerateCsNo.Text] = () => GoToCsNoFormat(navigation, onClose, args),
                [ActionTitleConsts.GenerateApNo.Text] = () => navigation.ShowViewModelAsync<GenerateApNoViewModel>(onClose, args),
                [ActionTitleConsts.FireWatch.Text] = () => navigation.ShowViewModelAsync<FireWatchViewModel>(onClose, args),
                [ActionTitleConsts.MdnUpgradeOffer.Text] = () => navigation.ShowViewModelAsync<MdnUpgradeOfferViewModel>(onClose, args),
                [ActionTitleConsts.AppointmentInOut.Text] = () => new TimeRecordManager()
                    .OpenAppointmentTimeRecordPageAsync(args?.OfType<TimeOffAppointmentUiModel>().FirstOrDefault()),
            };

            // A null action is looked up as the empty string because Dictionary.TryGetValue throws
            // on a null key. The lookup is exact and case-sensitive, so the text must equal the
            // title as built.
            return actions.TryGetValue(action ?? string.Empty, out var goToAction) ? goToAction() : Task.CompletedTask;
        }

        /// <summary>
        /// Generating a CS number starts with its format (CsNoConsts): a landline number from the
        /// panel, format and digits, a GSM (AlarmNet) one, or a non-monitored one.
        /// </summary>
        static async Task GoToCsNoFormat(BaseViewModel navigation, Action<object[]> onClose, object[] args)
        {
            // Offers the three formats in this order and waits for the pick. The answer is
            // compared with the same constants the list was built from.
            var format = await PopupService.DisplayActionSheet(CsNoConsts.Title,
                new List<string> { CsNoConsts.Landline, CsNoConsts.GSM, CsNoConsts.NonMonitored });

            // Any answer that equals none of the three constants matches no branch, and the method
            // ends without navigating.
            if (format == CsNoConsts.Landline)
                await navigation.ShowViewModelAsync<CreateCsNoMenuViewModel>(onClose, args);
            else if (format == CsNoConsts.GSM)
                await navigation.ShowViewModelAsync<CSGenerateAlarmNetViewModel>(onClose, args);
            else if (format == CsNoConsts.NonMonitored)
                await navigation.ShowViewModelAsync<CSGenerateNonMonitoringViewModel>(onClose, args);
        }

        /// <summary>
        /// The debug menu of the More tab: change the environment or look at the tracked requests.
        /// </summary>
        public static async Task ShowSupportMenu()
        {
            // Same pattern as the CS number choice: show the sheet, then compare the answer with
            // the constants used to build it.
            var answer = await PopupService.DisplayActionSheet(SupportMenuConsts.Title,
                new List<string> { SupportMenuConsts.ChangeEnvironment, SupportMenuConsts.TrackRequests });

            // These screens open with no callback and no arguments, from whichever view model is
            // current once the sheet has closed.
            if (answer == SupportMenuConsts.ChangeEnvironment)
                await App.CurrentViewModel.ShowViewModelAsync<EnvironmentSettingsViewModel>();
            else if (answer == SupportMenuConsts.TrackRequests)
                await App.CurrentViewModel.ShowViewModelAsync<RequestTrackRecordsViewModel>();
        }
    }
}
