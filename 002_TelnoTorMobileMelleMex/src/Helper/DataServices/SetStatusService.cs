/*
 * Drives a technician's job status changes and the checks around them. SetClearedStatus runs a
 * fixed chain of prompts: missing CoC or signature, unconsumed parts, systems still on test, then
 * the final clear question. Any prompt whose answer opens another screen, or whose dialog is
 * dismissed, ends the chain before anything is posted. Otherwise it shows status notifications,
 * completes any 3G offer and fire watch, and posts the status through SubmitStatus. The Check*
 * methods ask the remote service first and fall back to local entities stored per employee, except
 * the parts check, which always queries both. The on-site/en-route checks return the number of
 * another job the employee is busy with, or -1.
 */
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.JobStatus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Services.JobParts;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Extensions;

namespace TelnoTor.Mobile.MelleMex.Helper.DataServices
{
    /// <summary>
    /// Every member is static, and the only shared access is the database accessor below plus the
    /// App-wide state the methods read.
    /// </summary>
    static class SetStatusService
    {
        /// <summary>
        /// Read on each access, so it follows whatever App.DataClient currently holds rather than
        /// caching a client.
        /// </summary>
        static SQLiteClient Db => App.DataClient;

        /// <summary>
        /// Set the cleared status
        /// </summary>
        /// <returns>The cleared status.</returns>
        /// <param name="techJob">Tech job.</param>
        /// <param name="employeeStatus">Employee status.</param>
        /// <param name="requirements">Requirements.</param>
        /// <param name="callback">Callback method</param>
        public static async Task<UpdateStatusResult> SetClearedStatus(TechJobModel techJob, EmployeeStatusLocal employeeStatus, ClearedStatusModel requirements, SystemApproval sysApproval, string mdn3gOfferResId, Action<object[]> cocCallback, Action<object[]> jobPartsCallback, Action<object[]> signatureCallback, Action<object[]> clearTestCallback, Action<object[]> gotoAction)
        {
            try
            {
                // Set to false once the user has been told about a missing CoC or signature and
                // chose to go on. The final clear question is then skipped and clearJob is forced
                // to false further down.
                var askClearJob = true;
                if (!requirements.HasCocOrSignature)
                {
                    UpdateStatusResult status;

                    // A residential install with work order summaries enabled gets the WOS prompt.
                    // Any other install gets the CoC prompt when CoC is allowed, and everything
                    // else gets the signature prompt. The first two use the yes/no overload; the
                    // signature prompt uses the message/positive/negative overload, which passes
                    // invokeOnManualClose as true.
                    if (Configuration.ClientOptions.IsWorkOrderSummaryEnabled 
                        && techJob.IsInstall && techJob.IsResidentialCustomer)
                        status = await ShowPopup<CocFormViewModel>(Texts.TechJobNoWosForThisJob,
                                             Texts.TechJobWosErrorMessage, techJob, cocCallback);
                    else if (Configuration.ClientOptions.AllowCoc && techJob.IsInstall)
                        status = await ShowPopup<CocFormViewModel>(Texts.TechJobNoCocForThisJob,
                                             Texts.TechJobCocErrorMessage, techJob, cocCallback);
                    else
                        status = await ShowPopup<JobSignatureRequiredForClearedStatusViewModel>(
                                           Texts.TechJobSetClearSignatureErrorMessage,
                                           Texts.ButtonOK, Texts.TechJobClearStatusOnly, techJob, signatureCallback);

                    // Redirected (a screen was opened) and Canceled (dialog dismissed) both stop
                    // here without posting any status; only Continue, from a negative answer, goes
                    // on.
                    if (Redirect(status))
                    {
                        return status;
                    }

                    askClearJob = false;
                }

                // Same pattern for unconsumed parts: the consume button opens JobPartsViewModel,
                // and "clear status only" continues.
                if (!requirements.AllJobPartsAreConsumed)
                {
                    var status = await ShowPopup<JobPartsViewModel>(Texts.TechJobPartsErrorMessage, 
                                     Texts.TechJobConsumePart, Texts.TechJobClearStatusOnly, 
                                     techJob, jobPartsCallback);

                    if (Redirect(status))
                    {
                        return status;
                    }
                }

                // Systems still on test are offered a test clear first through
                // PlaceOnTestMenuViewModel.
                if (techJob.SystemsInTest)
                {
                    var status = await ShowPopup<PlaceOnTestMenuViewModel>(
                        Texts.SetStatusTheSystemIsStillOnTest, 
                        Texts.SetStatusDoYouWantToClearTest, techJob, clearTestCallback);

                    if (Redirect(status))
                    {
                        return status;
                    }
                }

                if (askClearJob)
                {
                    // A dismissed dialog returns null and cancels the whole update; true or false
                    // becomes clearJob.
                    var answer = await DependencyService.Get<IPopupServiceEx>().ShowDialog(
                                     Texts.ClearJobPopupTitle, Texts.ClearJobStatusQuestion,
                                     Texts.TechJobClearJob, Texts.ButtonNo);

                    if (Cancel(answer))
                    {
                        return UpdateStatusResult.Canceled;
                    }

                    employeeStatus.clearJob = answer.GetValueOrDefault();

                    // Declining to clear offers a parts-pending status when the client allows it.
                    // Example: No to clearing, then Yes to parts pending, sets both jobLevel and
                    // the job's joblevel_no to PartsPendingJobLevelNo and saves the job locally.
                    // Answering No keeps the existing jobLevel but still saves the job.
                    if (!employeeStatus.clearJob && Configuration.ClientOptions.AllowIncompletePartsPendingStatuses)
                    {
                        var partsPendingStatus = await DependencyService.Get<IPopupServiceEx>().ShowDialog(Texts.ClearJobsPartsPendingPopupTitle, Texts.ClearJobPartsPendingQuestion, Texts.ButtonYes, Texts.ButtonNo);
                        // A dismissed parts-pending dialog (null) counts as No.
                        employeeStatus.partsPending = partsPendingStatus == true ? true : false;

                        var jobLevelStatus  = employeeStatus.partsPending == true ? Configuration.ClientOptions.PartsPendingJobLevelNo : employeeStatus.jobLevel; 

                        employeeStatus.jobLevel = jobLevelStatus;
                        techJob.joblevel_no = jobLevelStatus;

                        await Db.Save(techJob).ConfigureAwait(false);
                    }

                    // A job that would be cleared but fails the approval check is submitted as not
                    // cleared after the alert, rather than aborting the update.
                    if (employeeStatus.clearJob && IsApprovalNumberRequiredAndNotValid(sysApproval))
                    {
                        await PopupService.ShowAlert(Texts.CannotCompleteJobBecauseOfAPCriteria);

                        employeeStatus.clearJob = false;
                    }
                }
                else
                {
                    // Reached when the CoC or signature prompt was answered negatively, so that
                    // path never clears the job.
                    employeeStatus.clearJob = false;
                }

                // Shows the non-closable status notifications screen for the new status, handing
                // it gotoAction.
                GetStatusMessages(techJob, employeeStatus.newStatus, gotoAction);

                if (techJob.Is3GOffer && !string.IsNullOrEmpty(mdn3gOfferResId))
                {
                    await MdnCompletOfferAsync(techJob, mdn3gOfferResId).ConfigureAwait(false);
                }

                // Closes any fire watch for the job using the app-wide employee number, before the
                // status is posted.
                if (Configuration.ClientOptions.AllowFireWatch)
                {
                    await CompleteFireWatch(techJob).ConfigureAwait(false);
                }

                // The status is posted last, after all prompts and side posts, and its result is
                // what the caller gets.
                return await SubmitStatus(employeeStatus);
            }
            catch (Exception ex)
            {
                // Any exception along the chain is reported and turned into Canceled, so callers
                // never see it thrown.
                ReportService.Report(ex);
                return UpdateStatusResult.Canceled;
            }
        }

        /// <summary>
        /// True when the server has any comments for the job. Only if it has none are the
        /// employee's local comments scanned for the same job and sequence. The remote query takes
        /// only the job number, so a comment on any sequence counts there.
        /// </summary>
        public static async Task<bool> CheckComments(int jobNo, int seqNo, int empNo)
        {
            var result = await CheckRemoteComments(jobNo);

            if (!result)
            {
                result = await CheckLocalComments(jobNo, seqNo, empNo);
            }

            return result;
        }

        /// <summary>
        /// Loads every JobCommentLocal entity stored for the employee and reads each until one
        /// matches both job and sequence; an empty store gives false.
        /// </summary>
        static async Task<bool> CheckLocalComments(int jobNo, int seqNo, int empNo)
        {
            var commentsFromLocal = await Db.GetEntitiesByType(nameof(JobCommentLocal), empNo);

            foreach (var item in commentsFromLocal)
            {
                var comment = item.GetEntity<JobCommentLocal>();

                if (comment.JobNo == jobNo && comment.seqNo == seqNo)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any count above zero from the event history service passes.
        /// </summary>
        static async Task<bool> CheckRemoteComments(int jobNo)
        {
            var comments = await DependencyResolutionManager
                   .Resolve<IEventHistoryServiceClient>()
                   .GetJobCommentsByEmpNo(jobNo);

            return comments.Count > 0;
        }

        /// <summary>
        /// Same remote-then-local order as CheckComments, for job resolutions.
        /// </summary>
        public static async Task<bool> CheckResolutions(int jobNo, int seqNo, int empNo)
        {
            var result = await CheckRemoteResolution(jobNo);

            if (!result)
            {
                result = await CheckLocalResolutions(jobNo, seqNo, empNo);
            }

            return result;
        }

        static async Task<bool> CheckLocalResolutions(int jobNo, int seqNo, int empNo)
        {
            var resolutionsFromLocal = await Db.GetEntitiesByType(nameof(JobResolutionLocal), empNo);

            foreach (var item in resolutionsFromLocal)
            {
                var resolution = item.GetEntity<JobResolutionLocal>();

                // A local resolution with code "T2" is not counted here. CheckLocalSignature
                // counts that same code as meeting the signature requirement instead.
                if (resolution.JobNo == jobNo && resolution.seqNo == seqNo && resolution.resolution != "T2")
                {
                    return true;
                }
            }

            return false;
        }

        static async Task<bool> CheckRemoteResolution(int jobNo)
        {
            return (await DependencyResolutionManager
                    .Resolve<IEventHistoryServiceClient>()
                    .HasSelectedJobResolutions(jobNo));
        }

        static Task<bool> MdnCompletOfferAsync(TechJobModel techJob, string resId)
        {
            var offerLocal = new MdnCompleteOfferLocal
            {
                ResId = resId,
                JobNo = techJob.JobNo,
            };

            return DependencyResolutionManager.Resolve<IPostDataServiceClient>()
                                              .PostObjectTask(offerLocal, PostObjectNotifyOption.Toast | 
                                                              PostObjectNotifyOption.Notification, false);
        }

        static Task CompleteFireWatch(TechJobModel techJob)
        {
            return DependencyResolutionManager.Resolve<IFireWatchServiceClient>()
                .CompleteFireWatchIfExistAsync(techJob.JobNo, App.empNo, techJob.seqNo);
        }

        /// <summary>
        /// Remote signature first; local signatures and resolutions are only read when the server
        /// reports none.
        /// </summary>
        public static async Task<bool> CheckSignature(int jobNo, int seqNo, int empNo)
        {
            var result = await CheckRemoteSignature(jobNo);

            if (!result)
            {
                result = await CheckLocalSignature(jobNo, seqNo, empNo);
            }

            return result;
        }

        static async Task<bool> CheckRemoteSignature(int jobNo)
        {
            return (await DependencyResolutionManager.Resolve<IJobServiceClient>()
                    .HasSignature(jobNo));
        }

        static async Task<bool> CheckLocalSignature(int jobNo, int seqNo, int empNo)
        {
            var signatures = await Db.GetEntitiesByType(nameof(JobSignatureLocal), empNo);

            foreach (var entity in signatures)
            {
                var signature = entity.GetEntity<JobSignatureLocal>();

                // The arrival signature, taken on-site, is not the customer's signature for the job.
                if (signature.JobNo == jobNo && signature.seqNo == seqNo
                    && signature.JobSignatureType != nameof(JobSignatureTypeEnum.ARV))
                {
                    return true;
                }
            }

            // With no qualifying local signature, a local resolution coded "T2" for this job and
            // sequence is also accepted.
            var override2Resolutions = await Db.GetEntitiesByType(nameof(JobResolutionLocal), empNo);

            foreach (var entity in override2Resolutions)
            {
                var resolution = entity.GetEntity<JobResolutionLocal>();

                if (resolution.JobNo == jobNo && resolution.seqNo == seqNo && 
                    resolution.resolution == "T2")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both sources are always queried. A null remote answer counts as false, so the result is
        /// true if either side reports nothing left to complete. Example: remote null and no local
        /// part with ShouldBeCompleted gives false || true = true.
        /// </summary>
        public static async Task<bool> CheckPartsComplete(int jobNo)
        {
            var remotePartsAreCompleted = await CheckRemotePartsComplete(jobNo);
            var localPartsAreCompleted = await CheckLocalPartsComplete(jobNo);

            return (remotePartsAreCompleted ?? false) || localPartsAreCompleted;
        }

        static async Task<bool> CheckLocalPartsComplete(int jobNo)
        {
            // An empty local list also counts as complete.
            var parts = await Db.GetJobPartsAsync(jobNo);

            return !parts.Exists(x => x.ShouldBeCompleted);
        }

        static async Task<bool?> CheckRemotePartsComplete(int jobNo)
        {
            var parts = await DependencyResolutionManager
                                .Resolve<IJobPartsServiceClient>()
                                .GetJobParts(jobNo)
                                .ConfigureAwait(false);

            // A null list yields null rather than false; an empty list yields true.
            return parts is null ? null : !parts.Exists(x => x.ShouldBeCompleted);
        }


        /// <summary>
        /// Set the onsite status
        /// </summary>
        /// <returns>The onsite status.</returns>
        /// <param name="techJob">Tech job.</param>
        /// <param name="employeeStatus">Employee status.</param>
        /// <param name="callback">Callback method</param>
        public static async Task<UpdateStatusResult> SetOnsiteStatus(TechJobModel techJob, EmployeeStatusLocal employeeStatus, 
                                                                     Action<object[]> callback)
        {
            try
            {
                // The status is posted before the JHA check, so the returned result reflects only
                // the post; the JHA screen, if shown, does not change it.
                var result = await SubmitStatus(employeeStatus);

                var (checkJhaForm, _) = await JhaFormHelper.CheckJhaFormAsync();

                // A form that is either available or already submitted is enough to skip the
                // screen.
                if (!checkJhaForm.available && !checkJhaForm.isSubmitted)
                {
                    //Open JhaFormForOnsiteStatus-View if there is no JHA form for type OnsiteStatus
                    await App.CurrentViewModel.ShowModalNavViewModelAsync<JhaFormForOnsiteStatusViewModel>(callback, techJob);
                }
                return result;
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }

            // Only reached after an exception.
            return UpdateStatusResult.Canceled;
        }

        /// <summary>
        /// Returns the number of a job, other than this job and sequence, that the employee is
        /// on-site or en-route for, or -1 when there is none. CheckConnection refreshes
        /// App.isOnline first, and that flag picks the server list or local data.
        /// </summary>
        public static async Task<int> CheckOnSiteEnrouteStatus(int jobNo, int seqNo, int empNo)
        {
            var jobOnSiteNo = -1;

            App.CheckConnection();

            if (App.isOnline)
            {
                var jobOnSiteEnrouteEmployee = await DependencyResolutionManager.Resolve<IJobServiceClient>()
                    .GetOnSiteEnrouteJobEmployeeByDate();

                if (jobOnSiteEnrouteEmployee != null && jobOnSiteEnrouteEmployee.Any())
                {
                    // The predicate skips only the exact job and sequence pair. Example: for job
                    // 10 sequence 1, entries (10,1) and (10,2) give 10; (10,1) and (12,0) give 12;
                    // and (10,1) alone leaves -1.
                    jobOnSiteNo = jobOnSiteEnrouteEmployee.FirstOrDefault(el => el.JobNo != jobNo || 
                        (el.JobNo == jobNo && el.seqNo != seqNo))?.JobNo ?? jobOnSiteNo;
                }
            }
            else
            {
                // The argument order here is job, employee, sequence, matching
                // CheckLocalStatusChanges; CheckLocalPendingStatusChanges takes job, sequence,
                // employee.
                jobOnSiteNo = await CheckLocalStatusChanges(jobNo, empNo, seqNo);
            }

            return jobOnSiteNo;
        }

        public static async Task<int> CheckLocalStatusChanges(int jobNo, int empNo, int seqNo)
        {
            var jobOnSiteNo = -1;
            // Looks first at locally stored jobs with an On-site or En-Route status. If none
            // belongs to another job or sequence, local status changes are checked next.
            var jobsOnSiteEnroute = await Db.GetJobsOnSiteEnroute("On-site", "En-Route", empNo);

            jobOnSiteNo = jobsOnSiteEnroute.FirstOrDefault(el => el.JobNo != jobNo || 
                            (el.JobNo == jobNo && el.seqNo != seqNo))?.JobNo ?? jobOnSiteNo;
            // The comparison <= 0 covers both the -1 default and a stored job number of 0.
            if (jobOnSiteNo <= 0)
            {
                string[] statuses = { "On-site", "En-Route" };
                jobOnSiteNo = await CheckLocalPendingStatusChanges(jobNo, seqNo, empNo, statuses);
            }

            return jobOnSiteNo;
        }

        public static async Task<int> CheckLocalPendingStatusChanges(int jobNo, int seqNo, int empNo, params string[] statuses)
        {
            var jobOnSiteNo = -1;
            var allEmployeeLocalStatuses = new List<EmployeeStatusLocal>();

            var allEmployeeLocal = await Db.GetEntitiesByType(nameof(EmployeeStatusLocal), empNo);

            foreach (var employeeLocal in allEmployeeLocal)
            {
                var el = employeeLocal.GetEntity<EmployeeStatusLocal>();
                allEmployeeLocalStatuses.Add(el);
            }

            // Tuple equality is by value, so Distinct leaves one key per job and sequence pair.
            var keys = allEmployeeLocalStatuses
                                    .Select(x => new Tuple<int, int>(x.JobNo, (int)x.seqNo))
                                    .Distinct().ToList();

            // FirstOrDefault gives null when the current pair has no local status, and Remove then
            // removes nothing.
            var currentKey = keys.FirstOrDefault(el => el.Item1 == jobNo && el.Item2 == seqNo);
            keys.Remove(currentKey);

            // First matching record per job and sequence pair, its newest (records come newest
            // first); First cannot throw because every key was built from this same list.
            var employeeItems = keys.Select(item =>
                         allEmployeeLocalStatuses
                               .First(x => x.JobNo == item.Item1 && x.seqNo == item.Item2))
                         .ToList();

            foreach (var employeeItem in employeeItems)
            {
                // Returns the first other job whose picked status is in the given list, in key
                // order. Other statuses of that job are not consulted.
                if (statuses.Contains(employeeItem.newStatus))
                {
                    return employeeItem.JobNo;
                }
            }

            return jobOnSiteNo;
        }

        /// <summary>
        /// Posts the level change as a JobStatusLevelLocal with toast and notification, and returns
        /// the post's result. A null level is posted as it is.
        /// </summary>
        public static async Task<bool> UpdateJobStatusLevelAsync(TechJob job, short? jobStatusLevel)
        {
            var jobStatusLevelLocal = new JobStatusLevelLocal()
            {
                JobNo = job.JobNo,
                JobStatusLevelNo = jobStatusLevel
            };

            return await DependencyResolutionManager
                    .Resolve<IPostDataServiceClient>()
                    .PostObjectTask(jobStatusLevelLocal, 
                                    PostObjectNotifyOption.Toast | 
                                    PostObjectNotifyOption.Notification, false)
                    .ConfigureAwait(false);
        }

        /// <summary>
        /// Opens StatusNotificationsViewModel as a modal the user cannot close, with the job and
        /// status as parameters and gotoAction as its callback.
        /// </summary>
        static async Task GetStatusMessages(TechJobModel techJob, string status, Action<object[]> gotoAction)
        {
            await App.CurrentViewModel.ShowNonClosableModalNavViewModelAsync<StatusNotificationsViewModel>(
                                                                 gotoAction, techJob, status);
        }

        /// <summary>
        /// A null approval means none is required, so this returns false. Otherwise it fails when
        /// the approval number is empty or the approval date falls on an earlier day than the job's
        /// creation. A missing approval date becomes DateTime.MinValue and so always fails.
        /// Example: a job created one day after its approval date fails.
        /// </summary>
        static bool IsApprovalNumberRequiredAndNotValid(SystemApproval sysApproval)
        {
            if (sysApproval == null)
            {
                return false;
            }

            return string.IsNullOrEmpty(sysApproval.ApprovalNo) ||
                (sysApproval.ApprovalDate?.Date ?? DateTime.MinValue) < sysApproval.JobCreateDate.Date;
        }

        /// <summary>
        /// Yes/no variant; the opened screen gets invokeOnManualClose as false.
        /// </summary>
        private static async Task<UpdateStatusResult> ShowPopup<TViewModel>(string title, string message, TechJobModel techJob, Action<object[]> callback) where TViewModel : BaseViewModel
        {
            var answer = await DependencyService.Get<IPopupServiceEx>().ShowDialogYesNo(title, message);
            return ProcessAnswer<TViewModel>(answer, techJob, callback);

        }
        /// <summary>
        /// Three-text variant; passes invokeOnManualClose as true to the opened screen.
        /// </summary>
        private static async Task<UpdateStatusResult> ShowPopup<TViewModel>(string message, string positive, string negative, TechJobModel techJob, Action<object[]> callback) where TViewModel : BaseViewModel
        {
            var answer = await DependencyService.Get<IPopupServiceEx>().ShowDialog(message, positive, negative);
            return ProcessAnswer<TViewModel>(answer, techJob, callback, true);
        }
        /// <summary>
        /// A null (dismissed) answer gives Canceled. True opens TViewModel as a modal with the
        /// callback and job and gives Redirected. False gives Continue, or Canceled when
        /// cancelOnNegative is set, which no caller here does.
        /// </summary>
        private static UpdateStatusResult ProcessAnswer<TViewModel>(bool? answer, TechJobModel techJob, Action<object[]> callback, bool invokeOnManualClose = false, bool cancelOnNegative = false) where TViewModel : BaseViewModel
        {
            if (answer != null)
            {
                if (answer.GetValueOrDefault())
                {
                    // The modal is started without being awaited, so Redirected is returned while
                    // the screen is still open.
                    App.CurrentViewModel.ShowModalNavViewModelAsync<TViewModel>(callback, invokeOnManualClose, techJob);
                    return UpdateStatusResult.Redirected;
                }
                else if (cancelOnNegative)
                {
                    return UpdateStatusResult.Canceled;
                }
                else
                {
                    return UpdateStatusResult.Continue;
                }
            }

            return UpdateStatusResult.Canceled;
        }
        /// <summary>
        /// True for both Redirected and Canceled, which is what stops SetClearedStatus early.
        /// </summary>
        private static bool Redirect(UpdateStatusResult status)
        {
            return status != UpdateStatusResult.Continue;
        }

        private static bool Cancel(bool? status)
        {
            return status == null;
        }

        /// <summary>
        /// An existing sendDate is kept, and the offline flag passed to the post is false. The
        /// outcome is read from the EntityStatus this same object carries after the post:
        /// SynchronizedWithError gives Canceled, anything else Continue.
        /// </summary>
        public static async Task<UpdateStatusResult> SubmitStatus(EmployeeStatusLocal employeeStatus)
        {
            var offline = false;
            var postServiceClient = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
            employeeStatus.sendDate = employeeStatus.sendDate ?? DateTime.Now;

            await postServiceClient.PostObjectTask(employeeStatus,
                                              PostObjectNotifyOption.Toast |
                                              PostObjectNotifyOption.Notification, offline).ConfigureAwait(false);

            return employeeStatus.EntityStatus == EntityStatus.SynchronizedWithError ?
                   UpdateStatusResult.Canceled : UpdateStatusResult.Continue;
        }

        /// <summary>
        /// Messages are saved one at a time, in order, each as its own JobMessage; an empty list
        /// saves nothing.
        /// </summary>
        public static async Task SaveStatusMessages(List<string> messages, int jobNo, int seqNo, int empNo, string status)
        {
            if (messages.Any())
            {
                foreach (var message in messages)
                {
                    await SaveJobMessage(jobNo, seqNo, empNo, message, status);
                }
            }
        }

        /// <summary>
        /// Each message is stamped with the current time and marked important before the local
        /// save.
        /// </summary>
        internal static Task SaveJobMessage(int jobNo, int seqNo, int empNo, string message, string status)
        {
            var jobMessageModel = new JobMessage
            {
                JobNo = jobNo,
                SeqNo = seqNo,
                DateReceived = DateTime.Now,
                Text = message,
                Status = status,
                EmpNo = empNo
            };
            jobMessageModel.MarkAsImportant();

            return Db.Save(jobMessageModel);
        }

        /// <summary>
        /// Overload of the private GetStatusMessages that posts a StatusMessageLocal instead of
        /// showing a screen. A null customer number is sent as 0, the caller chooses the notify
        /// options, and the post's result is returned.
        /// </summary>
        internal static Task<bool> GetStatusMessages(int jobNo, int empNo, int seqNo, int siteNo, int? custNo, string status, PostObjectNotifyOption notifyOption)
        {
            var statusMessage = new StatusMessageLocal
            {
                JobNo = jobNo,
                SeqNo = seqNo,
                SiteNo = siteNo,
                CustNo = custNo ?? 0,
                StatusName = status
            };

            return DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(statusMessage, notifyOption, false);
        }
    }
}
