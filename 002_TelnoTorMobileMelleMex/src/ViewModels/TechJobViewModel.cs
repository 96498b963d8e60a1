/*
 * Shows one of the technician's jobs: its details, the markers for its state, and the step to the
 * technician's next status. Statuses follow the order in TechJobHelper.JobStatuses. The status
 * after the current one is preselected, and the picker offers all the later ones.
 * SubmitStatusAsync sends the chosen status through SetStatusService, with extra steps for
 * "Cleared" and "On-site". On Continue or Success, the job is saved locally and the properties
 * that depend on the status are raised on the main thread. ClearedStatusRequirements holds what
 * clearing still needs. It is read again when the view model is built, after status changes, and
 * when certain pages close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Helpers.Translation;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    /// <summary>
    /// One job of the technician: its details, the markers of its state, and the change of the
    /// technician's status on it (assigned, en-route, on-site, cleared) through SetStatusService,
    /// which also asks for what clearing still needs.
    /// </summary>
    internal class TechJobViewModel : JobStateBaseViewModel
    {
        private string _selectedStatus;
        private string _employeeStatusDateTimeInfo;
        /// <summary>
        /// Filled by RefreshClearedRequiredVariablesAsync and passed to
        /// SetStatusService.SetClearedStatus when the technician clears.
        /// </summary>
        private ClearedStatusModel _clearedStatusRequirements;
        private ICommand _selectStatusCommand;
        private ICommand _submitCommand;
        private ICommand _refreshCommand;

        public TechJobViewModel(TechJobUiModel job)
        {
            techJob = job;
            // If job is null or its status is not in the list, IndexOf returns -1. The first
            // status is then preselected.
            SelectedStatus = GetNextStatus(job?.EmployeeStatus);
            // Not awaited; RefreshAsync catches and reports its own errors.
            _ = RefreshAsync();
        }

        /// <summary>
        /// Null when techJob is not a TechJobUiModel, so the read-only and locked markers stay
        /// hidden.
        /// </summary>
        private TechJobUiModel UiJob => techJob as TechJobUiModel;

        public string EmployeeStatus => techJob?.EmployeeStatus;

        public string EmployeeStatusDateTimeInfo
        {
            get => _employeeStatusDateTimeInfo;
            set
            {
                if (_employeeStatusDateTimeInfo == value) return;
                _employeeStatusDateTimeInfo = value;
                NotifyPropertyChanged();
            }
        }

        public string StatusImage => techJob == null ? null : TechJobHelper.GetEmpStatusImage(techJob);

        public Color UIStatusColor => TechJobHelper.GetUiColor(EmployeeStatus);

        /// <summary>
        /// The status the update button sets next; the picker offers the later ones too.
        /// </summary>
        public string SelectedStatus
        {
            get => _selectedStatus;
            set
            {
                if (_selectedStatus == value) return;
                _selectedStatus = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsUpdateStatusButtonEnabled));
            }
        }

        public ClearedStatusModel ClearedStatusRequirements
        {
            get => _clearedStatusRequirements;
            set
            {
                // There is no equality check, so each refresh raises the change even when the
                // values are the same.
                _clearedStatusRequirements = value;
                NotifyPropertyChanged();
            }
        }

        public bool EditAllowed => techJob?.ReadOnly == false;

        /// <summary>
        /// With one later status, the update button already covers the only choice. For example,
        /// with statuses A, B, C, D and the job at B, both C and D are later, so the picker shows.
        /// At C, only D is left, so it hides.
        /// </summary>
        public bool IsStatusPickerVisible => EditAllowed && GetLaterStatuses().Length > 1;

        public bool IsUpdateStatusButtonEnabled => EditAllowed && !string.IsNullOrEmpty(SelectedStatus);

        /// <summary>
        /// The technician cleared the visit without clearing the job, and it is not waiting for
        /// parts.
        /// </summary>
        public bool IsIncompleteVisible => Configuration.ClientOptions.AllowIncompletePartsPendingStatuses
                                           && techJob?.EmployeeStatus == "Cleared" && techJob.JobStatus != "Cleared"
                                           && !IsPartsPendingVisible;

        /// <summary>
        /// Clearing with parts pending puts the job on the parts-pending job level.
        /// </summary>
        public bool IsPartsPendingVisible => Configuration.ClientOptions.AllowIncompletePartsPendingStatuses
                                             && techJob?.joblevel_no == Configuration.ClientOptions.PartsPendingJobLevelNo;

        public bool Is3GVisible => techJob?.Is3GOffer == true;

        public bool IsReadOnlyVisible => UiJob?.IsReadOnlyJob == true;

        public bool IsLockedVisible => UiJob?.IsLockedJob == true;

        public bool IsMissingInventory => techJob?.IsMissingInventory == true;

        /// <summary>
        /// Hidden once IsMissingInventory is true, so only one inventory marker shows at a time.
        /// </summary>
        public bool MaybeMissingInventory => techJob?.MaybeMissingInventory == true && !IsMissingInventory;

        public bool IsSupportPhoneVisible => !string.IsNullOrEmpty(techJob?.SupportPhone);

        public ICommand RefreshCommand => _refreshCommand ?? (_refreshCommand = GetThrottledCommand(async () =>
        {
            IsRefreshing = true;
            await RefreshAsync();
            IsRefreshing = false;
        }));

        public ICommand SelectStatusCommand => _selectStatusCommand ?? (_selectStatusCommand = GetThrottledCommand(async () =>
        {
            var statuses = GetLaterStatuses();
            // The sheet shows translated names. The answer is translated back and accepted only if
            // it is one of the later statuses, so a cancelled sheet or any other answer leaves
            // SelectedStatus as it was.
            var answer = await PopupService.DisplayActionSheet(Texts.TechJobChangeStatusTo,
                statuses.Select(JobStatusTranslationHelper.Translate).ToList());

            var status = JobStatusTranslationHelper.TranslateBack(answer);
            if (statuses.Contains(status))
            {
                SelectedStatus = status;
            }
        }));

        public ICommand SubmitCommand => _submitCommand ?? (_submitCommand = GetThrottledCommand(SubmitStatusAsync));

        /// <summary>
        /// The job page's Actions toolbar item: the job's other screens.
        /// </summary>
        public ICommand ShowActions => GetThrottledCommand(async () => await ShowMainMenu(), null, nameof(ShowActions));

        /// <summary>
        /// The job's screens that the client options and the job allow; the ones that change the
        /// job only while it can be edited.
        /// </summary>
        protected override List<string> CreateMainMenuActions()
        {
            var options = Configuration.ClientOptions;
            // Each entry pairs its condition with its item. The list order is the order shown in
            // the menu, and filtering keeps that order.
            var actions = new List<(bool allowed, ActionItem action)>
            {
                (true, ActionTitleConsts.Comments),
                (true, ActionTitleConsts.AssignedEmployees),
                (true, ActionTitleConsts.ViewJobHistory),
                (options.AllowEditSite && EditAllowed, ActionTitleConsts.EditCrossStreet),
                (options.AllowEditSite && EditAllowed, ActionTitleConsts.EditSubdivision),
                (true, ActionTitleConsts.ViewSiteSystemsList),
                (options.AllowUpdateZone, ActionTitleConsts.SystemZoneTemplate),
                (true, ActionTitleConsts.ViewEventHistory),
                (EditAllowed, ActionTitleConsts.PlaceClearTest),
                (EditAllowed, ActionTitleConsts.JhaForm),
                (EditAllowed && techJob.PartCanBeAdded, ActionTitleConsts.ViewJobParts),
                (techJob.GetIsBillingAllowedForTechJob(), ActionTitleConsts.BillingSummary),
                (EditAllowed, ActionTitleConsts.ESign),
                (true, ActionTitleConsts.ServiceReceiptPdf),
                (techJob.IsCciCustomer, ActionTitleConsts.СciWorkOrder),
                (EditAllowed, ActionTitleConsts.UploadDocument),
                (EditAllowed && options.IsUploadSiteDocument, ActionTitleConsts.UploadSiteDocument),
                (EditAllowed, ActionTitleConsts.AddImage),
                (EditAllowed, ActionTitleConsts.LiftInspection),
                (EditAllowed && options.AllowCsNo, ActionTitleConsts.GenerateCsNo),
                (EditAllowed && options.AllowCsNo, ActionTitleConsts.GenerateApNo),
                (EditAllowed && options.AllowFireWatch, ActionTitleConsts.FireWatch),
                (EditAllowed && techJob.Is3GOffer && !techJob.Is3GOfferCompleted, ActionTitleConsts.MdnUpgradeOffer),
            };
            // Only each allowed item's Text is returned. ProcessMainMenuAction and
            // GetOnClosePageAction match the chosen answer against those same Text values.
            return actions.Where(a => a.allowed).Select(a => a.action.Text).ToList();
        }

        protected override Task ProcessMainMenuAction(string answer) =>
            ActionSheetService.GoToAction(answer, GetOnClosePageAction(answer, techJob), techJob);

        /// <summary>
        /// The cross street or subdivision saved on its page is the job's site's from then on; the
        /// panel location page closes by the system type's name, and the job shows its new location. The
        /// COC or signature, a modal page, closes and the job reads again what clearing still needs.
        /// </summary>
        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job = null)
        {
            if (actionName == ActionTitleConsts.EditCrossStreet.Text)
                return args => techJob.SiteCrossStreet = args?.FirstOrDefault() as string ?? techJob.SiteCrossStreet;
            if (actionName == ActionTitleConsts.EditSubdivision.Text)
                return args => techJob.SiteSubdivision = args?.FirstOrDefault() as string ?? techJob.SiteSubdivision;
            if (actionName == ActionTitleConsts.EnterSystemType.Text)
                return args => NotifyPropertyChanged(nameof(techJob));
            if (actionName == ActionTitleConsts.CocFormOrSignature.Text)
                return async args => await RefreshClearedRequiredVariablesAsync();
            return base.GetOnClosePageAction(actionName, job);
        }

        /// <summary>
        /// Called when the job page comes back into view, after the pages that fill what clearing
        /// needs.
        /// </summary>
        public async Task RefreshClearedRequiredVariablesAsync()
        {
            if (techJob == null)
                return;

            // The signature and parts checks run one after the other. The results are set on the
            // main thread, because ConfigureAwait(false) can resume on another thread.
            var hasCocOrSignature = await SetStatusService.CheckSignature(techJob.JobNo, techJob.seqNo, empNo).ConfigureAwait(false);
            var allJobPartsAreConsumed = await SetStatusService.CheckPartsComplete(techJob.JobNo).ConfigureAwait(false);

            InvokeOnMainThread(() => ClearedStatusRequirements = new ClearedStatusModel
            {
                HasCocOrSignature = hasCocOrSignature,
                AllJobPartsAreConsumed = allJobPartsAreConsumed
            });
        }

        private async Task RefreshAsync()
        {
            try
            {
                // Both steps share one try, so if the date text fails, the clearing check is
                // skipped for that refresh.
                var info = await TechJobHelper.GetFormattedEmployeeStatusDateTimeAsync(techJob).ConfigureAwait(false);
                InvokeOnMainThread(() => EmployeeStatusDateTimeInfo = info);

                await RefreshClearedRequiredVariablesAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }

        private string[] GetLaterStatuses()
        {
            // IndexOf gives -1 for a null or unknown status, so every status counts as later. At
            // the last status, Skip takes the whole array and the result is empty.
            var index = Array.IndexOf(TechJobHelper.JobStatuses, techJob?.EmployeeStatus);
            return TechJobHelper.JobStatuses.Skip(index + 1).ToArray();
        }

        private static string GetNextStatus(string status)
        {
            var index = Array.IndexOf(TechJobHelper.JobStatuses, status);
            // After the last status this returns null, which turns off the update button.
            return TechJobHelper.JobStatuses.Skip(index + 1).FirstOrDefault();
        }

        private async Task SubmitStatusAsync()
        {
            // The status is captured once, so changing the picker during the awaits below does not
            // change what is sent.
            var newStatus = SelectedStatus;
            if (string.IsNullOrEmpty(newStatus) || !EditAllowed)
                return;

            var employeeStatus = new EmployeeStatusLocal
            {
                JobNo = techJob.JobNo,
                seqNo = (short)techJob.seqNo,
                newStatus = newStatus,
                jobLevel = techJob.joblevel_no
            };

            UpdateStatusResult result;
            switch (newStatus)
            {
                case "Cleared":
                    // The requirements are read again just before clearing, so SetClearedStatus
                    // checks the current signature and parts state.
                    await RefreshClearedRequiredVariablesAsync();
                    var approval = await DependencyResolutionManager.Resolve<ISystemApprovalManager>().GetLocalSystemApproval(techJob);
                    // The MDN upgrade offer the technician answered for this job is completed with the job.
                    var offer = await DependencyResolutionManager.Resolve<Managers.Interfaces.IMdn3GManager>().GetLocalAnswer3GOfferAsync(techJob.JobNo, empNo);
                    Action<object[]> refresh = async args => await RefreshClearedRequiredVariablesAsync();
                    // After the tests popup the job is on test only while one of the site's systems still is.
                    Action<object[]> clearTest = async args => techJob.SystemsInTest =
                        (await DependencyResolutionManager.Resolve<Services.IJobServiceClient>().GetActiveTestInfo(techJob.SiteNo)).Any();
                    // offer?.ResId is null when no MDN upgrade answer is stored for this job. The
                    // last callback returns to the root of the job list.
                    result = await SetStatusService.SetClearedStatus(techJob, employeeStatus, ClearedStatusRequirements, approval, offer?.ResId,
                        refresh, refresh, refresh, clearTest, args => GoToJobListRoot());
                    break;
                case "On-site":
                    // Passes a full refresh, which updates both the status date text and the
                    // clearing requirements.
                    result = await SetStatusService.SetOnsiteStatus(techJob, employeeStatus, async args => await RefreshAsync());
                    break;
                default:
                    result = await SetStatusService.SubmitStatus(employeeStatus);
                    break;
            }

            // Any other result leaves the job's status and local copy unchanged.
            if (result != UpdateStatusResult.Continue && result != UpdateStatusResult.Success)
                return;

            // The job shows its new status at once; the server copy follows with the next sync.
            techJob.EmployeeStatus = newStatus;
            await StorageClient.Save(techJob).ConfigureAwait(false);

            // SelectedStatus moves on to the status after the new one. Every property that depends
            // on EmployeeStatus is raised so the page redraws together.
            InvokeOnMainThread(() =>
            {
                SelectedStatus = GetNextStatus(newStatus);
                NotifyPropertyChanged(nameof(EmployeeStatus));
                NotifyPropertyChanged(nameof(StatusImage));
                NotifyPropertyChanged(nameof(UIStatusColor));
                NotifyPropertyChanged(nameof(IsStatusPickerVisible));
                NotifyPropertyChanged(nameof(IsIncompleteVisible));
                NotifyPropertyChanged(nameof(IsPartsPendingVisible));
            });

            // Reads the new status date text and the clearing requirements after the change.
            await RefreshAsync();
        }
    }
}
