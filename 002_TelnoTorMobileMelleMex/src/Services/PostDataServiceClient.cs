/*
 * Sends device-stored entities to the server, records the outcome locally and tells the user.
 * PostObjectTask is the entry point. It calls PostObject, which switches on the entity's
 * EntityType string. Each case builds a JObjectWithStatus payload and posts it to a named service
 * method, and the boolean outcome becomes a PostObjectResult with a message.
 * HandleLocalEntityStatus then moves failed entities down a retry ladder or straight to an error
 * state. Next the entity is saved through App.DataClient, the notification-badge rows are updated,
 * and toasts, alerts, dialogs or device notifications are raised according to the notify flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Resources;
using TechPortal.Common.Helpers;
using TechPortal.Common.Models;
using DocManagementResponse = TechPortal.Common.Models.DocManagementResponse;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Services
{
    /// <summary>
    /// Declares no fields. The state its methods read and change is the entity passed in,
    /// App.DataClient, and the shared popup, badge and status services. Some handlers write
    /// Message, NotifyOptions or EntityStatus onto the typed object they post, and PostObject
    /// copies those values back onto the queued entity.
    /// </summary>
    public class PostDataServiceClient : TechMobileClient, IPostDataServiceClient
    {
        /// <summary>
        /// Returns true only when the server accepted the entity. The steps run in a fixed order:
        /// post, adjust status, save locally, update badge rows, then notify. Moving the save
        /// before the status step would store the old status.
        /// </summary>
        public async Task<bool> PostObjectTask(LocallyStoredEntity entity, PostObjectNotifyOption notifyOption = PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, bool notifyOnlyOnSuccess = false)
        {
            try
            {
                // PostObject always builds a result object, so result.Message is read without a
                // null check. On failure the message is the pending text, or the text a handler
                // put on the entity.
                var result = await PostObject(entity);
                entity.Message = result.Message;
                // The list holds exactly one entry. HandleLocalEntityStatus may overwrite element
                // 0 with error text, which is why the list must not be empty.
                var messages = new List<string> { result.Message};
                var isPostedSuccessfully = result.Success;

                // The helper returns the flag exactly as passed in, so notifyOnlyOnSuccess keeps
                // the caller's value. The call matters for what it does to entity.EntityStatus,
                // entity.Message and messages[0].
                notifyOnlyOnSuccess = HandleLocalEntityStatus(entity, messages, isPostedSuccessfully, notifyOnlyOnSuccess);

                // Remembers the id from before the save, so the code can tell whether Save changed
                // entity.Id.
                int id = entity.Id;

                var resultEntityId = await App.DataClient.Save(entity);

                // If Save changed the entity's Id, the earlier id is put back and the entity is
                // saved again. The second save's return value is then used. For example, Id 12
                // changed to 40 by the first save is reset to 12 and saved once more.
                if (entity.Id != id)
                {
                    entity.Id = id;
                    resultEntityId = await App.DataClient.Save(entity);
                }

                // The id returned by the last save becomes the entity's Id and also keys the
                // notification row below.
                entity.Id = resultEntityId;

                // SaveNotification is async void, so it is not awaited. It runs on while
                // notification continues, and it reports its own exceptions.
                SaveNotification(resultEntityId, entity.EntityStatus);

                // NotifyOptions on the entity outrank the argument whenever they are not None.
                // Handlers set them for server-side failures such as an incorrect sequence number
                // or a rejected document, turning the default toast into Alert plus Notification.
                if (entity.NotifyOptions != PostObjectNotifyOption.None)
                    notifyOption = entity.NotifyOptions;

                // Only StatusMessageLocal passes a callback. With the Dialog flag set, that
                // callback goes to the Yes/No dialog and selects the notifications tab. Every
                // other type passes null.
                if (entity.EntityType == "StatusMessageLocal")
                    await Notify(messages, isPostedSuccessfully, notifyOption, notifyOnlyOnSuccess, App.CurrentViewModel.SelectNotificationsTab);
                else
                    await Notify(messages, isPostedSuccessfully, notifyOption, notifyOnlyOnSuccess);

                return isPostedSuccessfully;
            }
            catch (Exception e)
            {
                // Any exception from posting, saving or notifying is reported and gives false. A
                // failure before the save leaves the stored entity unchanged.
                ReportService.Report(e);
                return false;
            }
        }

        // Update the notification badges
        private async void SaveNotification(int entityId, EntityStatus entityStatus)
        {
            try
            {
            // Delete
            if (entityStatus == EntityStatus.Synchronized)
            {
                await App.DataClient.Delete<NotificationModel>(entityId);
            }
            // Add if not exist
            else
            {
                var item = new NotificationModel
                {
                    Id = entityId,
                    EmpNo = App.empNo
                };

                // Matching on both EmpNo and Id means repeated failed posts of the same entity do
                // not add duplicate rows.
                await App.DataClient.SaveIfNotExist(item, x => x.EmpNo == item.EmpNo && x.Id == item.Id);
            }

            // Runs after the delete or add, so the badge count already includes this change.
            await BadgesService.Instance.UpdateNotificationBadgesCounter().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
        }

        /// <summary>
        /// Each flag set in notifyOption fires on its own for every message. Toast|Notification,
        /// the PostObjectTask default, therefore shows a toast and also sends a device
        /// notification.
        /// </summary>
        private async Task Notify(List<string> messages, bool success, PostObjectNotifyOption notifyOption, bool notifyOnlyOnSuccess, Action dialogAction = null)
        {
            // When the caller asked for success-only notices, a failed post ends here silently.
            // Status and save have already happened by then.
            if (notifyOnlyOnSuccess && !success)
            {
                return;
            }

            foreach (var message in messages)
            {
                if (notifyOption.HasFlag(PostObjectNotifyOption.Toast))
                {
                    // Toast and Alert go through ShowMessageIfKeyboardIsNotShown with their flag
                    // and are awaited. Dialog and Notification below are called directly.
                    await PopupMessagesHelper.ShowMessageIfKeyboardIsNotShown(message, PostObjectNotifyOption.Toast, () =>
                    {
                        PopupService.ShowToast(message);
                    });
                }

                if (notifyOption.HasFlag(PostObjectNotifyOption.Alert))
                {
                    await PopupMessagesHelper.ShowMessageIfKeyboardIsNotShown(message, PostObjectNotifyOption.Alert, () =>
                    {
                        DependencyService.Get<ABackgroundPopupService>().ShowAlert(message);
                    });
                }

                if (notifyOption.HasFlag(PostObjectNotifyOption.Dialog))
                {
                    // dialogAction may be null. Only StatusMessageLocal supplies a callback.
                    DependencyService.Get<ABackgroundPopupService>().ShowDialogYesNo(message, dialogAction);
                }

                if (notifyOption.HasFlag(PostObjectNotifyOption.Notification))
                {
                    DependencyService.Get<IDeviceNotification>().SendNotification(message);
                }
            }
        }

        /// <summary>
        /// Dispatches on the EntityType string. A type with no matching case leaves
        /// isPostedSuccessfully false, so it is treated as a failed post and gets the pending
        /// message. Only success sets a status here. Failure leaves the status for
        /// HandleLocalEntityStatus, except where a handler marks SynchronizedWithError itself.
        /// </summary>
        private async Task<PostObjectResult> PostObject(LocallyStoredEntity entity)
        {
            bool isPostedSuccessfully = false;
            bool isResultWithDefinedMessage = false;

            switch (entity.EntityType)
            {
                case "LocalTimeRecord":
                    var timeRecord = entity.GetEntity<LocalTimeRecord>();
                    // The entity's Offline flag travels with the payload into JObjectWithStatus.
                    isPostedSuccessfully = await UpsertTimeRecord(timeRecord, timeRecord.Offline).ConfigureAwait(false);
                    // When the queued object is itself a LocalTimeRecord, the RecordId from the
                    // typed copy is written back and the entity is re-serialized. This keeps its
                    // stored data in step with that copy.
                    if (entity is LocalTimeRecord record)
                    {
                        record.RecordId = timeRecord.RecordId;
                        entity.SerializeObject();
                    }
                    break;
                case "JobPaymentLocal":
                    var jobPaymentLocal = entity.GetEntity<JobPaymentLocal>();
                    isPostedSuccessfully = await AddMobileJobPayment(jobPaymentLocal).ConfigureAwait(false);
                    break;
                case "JobPartLocal":
                    // The raw entity is passed because the handler uses it directly when it is
                    // already a JobPartLocal.
                    isPostedSuccessfully = await HandleJobPartLocalEntity(entity).ConfigureAwait(false);
                    break;
                case "ClearTestsLocal":
                    var clearTestLocal = entity.GetEntity<ClearTestsLocal>();
                    isPostedSuccessfully = await ClearAllTests(clearTestLocal).ConfigureAwait(false);
                    break;
                case "SetToTestLocal":
                    var setToTestLocal = entity.GetEntity<SetToTestLocal>();
                    isPostedSuccessfully = await SetToTest(setToTestLocal).ConfigureAwait(false);
                    break;
                case "EmployeeStatusLocal":
                    var statusToPost = entity.GetEntity<EmployeeStatusLocal>();
                    isPostedSuccessfully = await UpdateJobEmployeeStatus(statusToPost).ConfigureAwait(false);
                    // Only the incorrect-sequence-number reply sets SynchronizedWithError on
                    // statusToPost. Copying it here, with the defined-message flag, makes the user
                    // see that specific text. HandleLocalEntityStatus has no case for
                    // SynchronizedWithError, so status and text survive unless the type is on the
                    // one-time resend list.
                    if (!isPostedSuccessfully && statusToPost.EntityStatus == EntityStatus.SynchronizedWithError)
                    {
                        entity.Message = statusToPost.Message;
                        entity.NotifyOptions = statusToPost.NotifyOptions;
                        entity.EntityStatus = statusToPost.EntityStatus;
                        isResultWithDefinedMessage = true;
                    }
                    break;
                case "JobCommentLocal":
                    var commentToPost = entity.GetEntity<JobCommentLocal>();
                    isPostedSuccessfully = await InsertJobComment(commentToPost).ConfigureAwait(false);
                    break;
                case "JobTechnicalCommentLocal":
                    var tCommentToPost = entity.GetEntity<JobTechnicalCommentLocal>();
                    isPostedSuccessfully = await InsertTechnicalJobComment(tCommentToPost).ConfigureAwait(false);
                    break;
                case "JobResolutionLocal":
                    var resolutionToPost = entity.GetEntity<JobResolutionLocal>();
                    isPostedSuccessfully = await InsertJobResolution(resolutionToPost).ConfigureAwait(false);
                    break;
                case "JobSignatureLocal":
                    var signatureToPost = entity.GetEntity<JobSignatureLocal>();
                    isPostedSuccessfully = await InsertJobSignature(signatureToPost).ConfigureAwait(false);
                    entity.ClearJsonData(isPostedSuccessfully, signatureToPost);
                    break;
                case "LeadEntryLocal":
                    var prospectToPost = entity.GetEntity<LeadEntryLocal>();
                    isPostedSuccessfully = await SubmitProspect(prospectToPost).ConfigureAwait(false);
                    break;
                case "ContactLocal":
                    var contactToPost = entity.GetEntity<ContactLocal>();
                    isPostedSuccessfully = await SubmitContactPhones(contactToPost).ConfigureAwait(false);
                    break;
                case "SiteLocal":
                    var siteLocal = entity.GetEntity<SiteLocal>();
                    // Uses the variant that returns a response object and a given service path. A
                    // null response counts as failure.
                    var res = await SubmitWithResponseAsync(siteLocal, siteLocal.Offline, "UpdateSite", "site", "api/Site.svc/")
                        .ConfigureAwait(false);
                    isPostedSuccessfully = res?.IsSuccess ?? false;
                    break;
                case "SystemConfigurationLocal":
                    var systemConfiguration = entity.GetEntity<SystemConfigurationLocal>();
                    isPostedSuccessfully = await UpdateSystemConfiguration(systemConfiguration.Model).ConfigureAwait(false);
                    break;
                case "ZoneTemplateItemLocal":
                    var zone = entity.GetEntity<ZoneTemplateItemLocal>();
                    isPostedSuccessfully = await UpdateZone(zone).ConfigureAwait(false);
                    break;
                case "JobPartsModelLocal":
                    var parts = entity.GetEntity<JobPartsModelLocal>();
                    isPostedSuccessfully = await UpdateJobPartsCompleteStatus(parts).ConfigureAwait(false);
                    break;
                case "JobStatusLevelLocal":
                    var job = entity.GetEntity<JobStatusLevelLocal>();
                    isPostedSuccessfully = await UpdateJobStatusLevelAsync(job).ConfigureAwait(false);
                    break;
                case "JhaFormLocal":
                    var form = entity.GetEntity<JhaFormLocal>();
                    isPostedSuccessfully = await SubmitJhaForm(form).ConfigureAwait(false);
                    break;
                case "TrainerTimeLocal":
                    var trainerTimeLocal = entity.GetEntity<TrainerTimeLocal>();
                    isPostedSuccessfully = await Submit(trainerTimeLocal.Model, trainerTimeLocal.Offline, "SubmitTrainerTime")
                        .ConfigureAwait(false);
                    break;
                case "RmrCommissionLocal":
                    var rmrCommissionLocal = entity.GetEntity<RmrCommissionLocal>();
                    isPostedSuccessfully = await Submit(rmrCommissionLocal.Model, rmrCommissionLocal.Offline, "SubmitRmrCommission")
                        .ConfigureAwait(false);
                    break;
                case "StatusMessageLocal":
                    var statusMessageLocal = entity.GetEntity<StatusMessageLocal>();
                    isPostedSuccessfully = await GetStatusMessages(statusMessageLocal).ConfigureAwait(false);
                    break;
                case "EmailForReceiptLocal":
                    var emailForReceipt = entity.GetEntity<EmailForReceiptLocal>();
                    isPostedSuccessfully = await SendReceiptByEmail(emailForReceipt).ConfigureAwait(false);
                    break;
                case "EmailForJobDocLocal":
                    var packingSlips = entity.GetEntity<EmailForJobDocLocal>();
                    isPostedSuccessfully = await SubmitPackingSlips(packingSlips).ConfigureAwait(false);
                    entity.ClearJsonData(isPostedSuccessfully, packingSlips);
                    break;
                case "JobDocumentLocal":
                    var jobDocument = entity.GetEntity<JobDocumentLocal>();
                    isPostedSuccessfully = await Submit(jobDocument.Model, jobDocument.Offline, "SubmitJobDoc")
                        .ConfigureAwait(false);
                    entity.ClearJsonData(isPostedSuccessfully, jobDocument);
                    break;
                case "JobDocumentEntityLocal":
                    var jobDoc = entity.GetEntity<JobDocumentEntityLocal>();
                    isPostedSuccessfully = await SubmitJobDocument(jobDoc).ConfigureAwait(false);
                    entity.ClearJsonData(isPostedSuccessfully, jobDoc);
                    // The server-side error status and alert flags are copied only on a failed
                    // post that the handler marked as an error.
                    if (!isPostedSuccessfully && jobDoc.EntityStatus == EntityStatus.SynchronizedWithError)
                    {
                        entity.NotifyOptions = jobDoc.NotifyOptions;
                        entity.EntityStatus = jobDoc.EntityStatus;
                    }
                    // The server's message is used on success and on failure whenever it is not
                    // blank. Otherwise the generic success or pending text applies.
                    if (!string.IsNullOrWhiteSpace(jobDoc.Message))
                    {
                        isResultWithDefinedMessage = true;
                        entity.Message = jobDoc.Message;
                    }
                    break;
                case "SystemImageLocal":
                    var sysImage = entity.GetEntity<SystemImageLocal>();
                    isPostedSuccessfully = await SubmitSystemImage(sysImage).ConfigureAwait(false);
                    entity.ClearJsonData(isPostedSuccessfully, sysImage);
                    if (!isPostedSuccessfully && sysImage.EntityStatus == EntityStatus.SynchronizedWithError)
                    {
                        entity.NotifyOptions = sysImage.NotifyOptions;
                        entity.EntityStatus = sysImage.EntityStatus;
                    }
                    // Same rule as for job documents: a non-blank server message replaces the
                    // generic notification text.
                    if (!string.IsNullOrWhiteSpace(sysImage.Message))
                    {
                        isResultWithDefinedMessage = true;
                        entity.Message = sysImage.Message;
                    }
                    break;
                case "LiftInspectionLocal":
                    var liftInspection = entity.GetEntity<LiftInspectionLocal>();
                    isPostedSuccessfully = await Submit(liftInspection.Model, liftInspection.Offline, "SubmitLiftInspection")
                        .ConfigureAwait(false);
                    break;
                case "LiftInspectionSendEmailLocal":
                    var liftInspectionEmail = entity.GetEntity<LiftInspectionSendEmailLocal>();
                    isPostedSuccessfully = await SentLiftInspectionEmail(liftInspectionEmail).ConfigureAwait(false);
                    break;
                case "MdnUpgradeOfferLocal":
                    var mdnUpgradeOffer = entity.GetEntity<MdnUpgradeOfferLocal>();
                    isPostedSuccessfully = await MdnUpgradeOfferSubmit(mdnUpgradeOffer).ConfigureAwait(false);
                    break;
                case "MdnCompleteOfferLocal":
                    var mdnCompleteOffer = entity.GetEntity<MdnCompleteOfferLocal>();
                    isPostedSuccessfully = await MdnCompleteOfferSubmit(mdnCompleteOffer).ConfigureAwait(false);
                    break;
                case "FireWatchUpdateLocal":
                    var fireWatchUpdateLocal = entity.GetEntity<FireWatchUpdateLocal>();
                    isPostedSuccessfully = await Submit(fireWatchUpdateLocal.FireWatchModel, fireWatchUpdateLocal.Offline, "UpsertFireWatch", "fireWatch")
                        .ConfigureAwait(false);
                    break;
                case "JobCreationLocal":
                    var jobCreationLocal = entity.GetEntity<JobCreationLocal>();
                    
                    var jobCreationResponse = await SubmitWithGenericResponseAsync<JobCreationResponse>(jobCreationLocal.Model,
                        jobCreationLocal.Offline, "CreateServiceJob", "jobCreation", "api/Job.svc/").ConfigureAwait(false);

                    // A missing response or IsSuccess false ends this case with a failed post and
                    // no job messages.
                    isPostedSuccessfully = jobCreationResponse?.IsSuccess ?? false;
                    if (!isPostedSuccessfully)
                        break;

                    int jobNo;
                    bool jobIsAssigned;
                    
                    // A successful response without a positive JobNo still counts as posted but
                    // saves no job messages. With JobNo 5012 and IsJobAssigned true, two messages
                    // are saved in order: "Open", then "Assigned".
                    if ((jobNo = jobCreationResponse?.Result?.JobNo ?? 0) > 0)
                    {
                        await SetStatusService.SaveJobMessage(jobNo, 1, jobCreationLocal.EmpNo,
                            string.Format(Texts.NotificationJobHasBeenCreated, jobNo), "Open").ConfigureAwait(false);

                        if ((jobIsAssigned = jobCreationResponse?.Result?.IsJobAssigned ?? false))
                        {
                            await SetStatusService.SaveJobMessage(jobNo, 1, jobCreationLocal.EmpNo,
                                string.Format(Texts.NotificationJobHasBeenAssigned, jobNo), "Assigned").ConfigureAwait(false);
                        }
                        
                    }
                    break;
                case "SystemTypeChangeRequestLocal":
                    var systemTypeChangeRequest = entity.GetEntity<SystemTypeChangeRequestLocal>();
                    var result = await SubmitWithResponseAsync(systemTypeChangeRequest, systemTypeChangeRequest.Offline, "UpdateSystemType", "systemTypeChangeRequest", "api/SystemDetail.svc/")
                        .ConfigureAwait(false);
                    isPostedSuccessfully = result?.IsSuccess ?? false;
                    break;
                case "UpdatePropertyRequestLocal":
                    var updatePropertyRequest = entity.GetEntity<UpdatePropertyRequestLocal>();
                    var post = await SubmitWithResponseAsync(updatePropertyRequest, updatePropertyRequest.Offline, "Update", "updateRequest", "api/SystemDetail.svc/")
                        .ConfigureAwait(false);
                    isPostedSuccessfully = post?.IsSuccess ?? false;
                    break;
            }

            // Only success changes the status here. A failed post keeps whatever status it had, or
            // the error status a handler set.
            if (isPostedSuccessfully)
            {
                entity.EntityStatus = EntityStatus.Synchronized;
            }

            // Handlers that wrote their own text on the entity set isResultWithDefinedMessage.
            // That text is then used instead of the generic success or pending notification.
            return isResultWithDefinedMessage ? ConstructResultWithDefinedMessage(isPostedSuccessfully, entity) : ConstructResult(isPostedSuccessfully, entity);
        }

        /// <summary>
        /// Builds the generic text from NotificationMessages: the success notification when the
        /// post succeeded, the pending one when it did not.
        /// </summary>
        private PostObjectResult ConstructResult(bool success, LocallyStoredEntity entity)
        {
            return new PostObjectResult
            {
                Success = success,
                Message = success ? NotificationMessages.GetSuccessNotification(entity) : NotificationMessages.GetPendingNotification(entity),
            };
        }

        /// <summary>
        /// Passes entity.Message through unchanged. It may be null if the server reply carried
        /// none.
        /// </summary>
        private PostObjectResult ConstructResultWithDefinedMessage(bool success, LocallyStoredEntity entity)
        {
            return new PostObjectResult
            {
                Success = success,
                Message = entity.Message,
            };
        }

        /// <summary>
        /// Posts a job part and writes a line number back onto it. A positive remote line comes
        /// from the server. Otherwise the existing local line is kept, or the next free negative
        /// line is allocated for a new part. Returns true only for a positive remote line.
        /// </summary>
        private async Task<bool> HandleJobPartLocalEntity(LocallyStoredEntity lse)
        {
            var jobPartLocal = lse as JobPartLocal;

            if (jobPartLocal != null)
            {
                // A negative jobline_no marks a line that exists only on the device. The first
                // stored JobPartLocal with the same job and line that is not yet synchronized
                // lends its Id to this object.
                if (jobPartLocal.jobline_no < 0)
                {
                    var allParts = await App.DataClient.GetEntitiesByType("JobPartLocal", jobPartLocal.EmpNo).ConfigureAwait(false);

                    foreach (var tmpPart in allParts)
                    {
                        var localPart = tmpPart.GetEntity<JobPartLocal>();

                        if (localPart.job_no == jobPartLocal.job_no && localPart.jobline_no == jobPartLocal.jobline_no
                            && !localPart.EntityStatus.IsSynchronized())
                        {
                            jobPartLocal.Id = localPart.Id;
                            break;
                        }
                    }
                }
            }
            else
            {
                jobPartLocal = lse.GetEntity<JobPartLocal>();
            }

            // The call passes -1 to PostObjectToSrvice. Any returned value of zero or less is read
            // below as "no remote line".
            var remoteJobLineNo = await CreateOrUpdateJobPart(jobPartLocal).ConfigureAwait(false);

            int jl = remoteJobLineNo;

            if (jl <= 0)
            {
                if (jobPartLocal.jobline_no == 0)
                {
                    jl = (await App.DataClient.GetJobPartsAsync(jobPartLocal.job_no))
                        .Select(el => el.jobline_no)
                        .DefaultIfEmpty()
                        .Min();

                    // A positive smallest line is treated as 0, so the first local line is -1 and not
                    // 0. Zero means a new line.
                    if (jl > 0)
                        jl = 0;

                    jl--;
                }
                else
                {
                    // A part that already had a nonzero line keeps it when the server returned no
                    // line.
                    jl = jobPartLocal.jobline_no;
                }
            }

            // The result is narrowed to short and serialized back, so the stored payload holds the
            // new line number.
            jobPartLocal.jobline_no = (short)jl;
            jobPartLocal.SerializeObject();

            return remoteJobLineNo > 0;
        }

        private async Task<bool> ClearAllTests(ClearTestsLocal clearTests)
        {
            // Payload of site number and system numbers; systemNos goes through JToken.FromObject
            // so the collection is sent as JSON.
            var result = new JObjectWithStatus(clearTests);

            result.Add("SiteNo", clearTests.SiteNo);
            result.Add("systemNos", JToken.FromObject(clearTests.systemNos));

            return await PostObjectToSrvice<bool>("ClearAllTests", result);
        }

        /// <summary>
        /// Low-level overload. It wraps the appointment under "appointment" with the offline flag
        /// and returns the typed server response.
        /// </summary>
        private async Task<TpApiResponse<TimeOffAppointment>> UpsertTimeRecord(TimeOffAppointment appointment, bool offline)
        {
            var result = new JObjectWithStatus(offline);

            result.Add("appointment", JObject.FromObject(appointment));

            return await PostObjectToSrvice<TpApiResponse<TimeOffAppointment>>("UpsertAppointment", result).ConfigureAwait(false);
        }

        /// <summary>
        /// Maps the local record's fields onto the appointment model the service expects. Reason
        /// becomes TimeOffType and AdditionalInformation becomes Comments. On success the server's
        /// ServerId is copied onto that appointment object.
        /// </summary>
        private async Task<bool> UpsertTimeRecord(LocalTimeRecord timeRecord, bool offline)
        {
            var appointment = new TimeOffAppointmentModel
            {
                ServerId = timeRecord.ServerTimeRecordID,
                TimeOffStart = timeRecord.StartDateTime,
                TimeOffEnd = timeRecord.EndDateTime,
                TimeOffType = timeRecord.Reason,
                TimeOffTypeId = timeRecord.ReasonID,
                TimeOffSubTypeId = timeRecord.TimeOffSubTypeId,
                AssociatedJobNumber = timeRecord.AssociatedJobNumber,
                BranchNo = timeRecord.BranchNo,
                Caller = timeRecord.Caller,
                EmpNo = timeRecord.EmpNo,
                Comments = timeRecord.AdditionalInformation
            };

            var result = await UpsertTimeRecord(appointment, offline).ConfigureAwait(false);

            if (result.Success)
            {
                var responseAppointment = result.Response;
                appointment.ServerId = responseAppointment.ServerId;
            }

            return result.Success;
        }

        private async Task<bool> AddMobileJobPayment(JobPaymentLocal jobPayment)
        {
            var result = new JObjectWithStatus(jobPayment);

            result.Add("jobNo", jobPayment.JobNo);
            result.Add("amount", jobPayment.amount);
            result.Add("paymentType", jobPayment.paymentType);

            // Sends job number, amount and payment type. The boolean reply is the success flag.
            return await PostObjectToSrvice<bool>("AddMobileJobPayment", result); 
        }

        private async Task<int> CreateOrUpdateJobPart(JobPartLocal jobPartLocal)
        {
            var result = new JObjectWithStatus(jobPartLocal);
            // The local part is converted to a JobPart before serializing, so the payload has the
            // JobPart shape.
            var jobPart = jobPartLocal.CloneTo<JobPartLocal, JobPart>();

            result.Add("jobPart", JObject.FromObject(jobPart));

            return await PostObjectToSrvice<int>("CreateOrUpdateJobPart", result, -1);
        }

        private async Task<bool> SetToTest(SetToTestLocal setToTest)
        {
            var result = new JObjectWithStatus(setToTest);

            // SystemNo goes through JToken.FromObject, while the test category and hours are added
            // as plain values.
            result.Add("SystemNo", JToken.FromObject(setToTest.SystemNo));
            result.Add("testCategory", setToTest.testCategory);
            result.Add("testHours", setToTest.testHours);

            return await PostObjectToSrvice<bool>("SetToTestSystems", result);
        }

        private async Task<bool> SubmitPackingSlips(EmailForJobDocLocal email)
        {
            var result = new JObjectWithStatus(email);

            // The document model is nested under "form", alongside recipients, job number and the
            // apply-to-job flag.
            result.Add("form", JObject.FromObject(email.Document.Model));
            result.Add("emails", email.Emails);
            result.Add("jobNo", email.JobNo);
            result.Add("isAppliedToJob", email.IsAppliedToJob);

            return await PostObjectToSrvice<bool>("SendPackageSlipImageByEmail", result);
        }

        /// <summary>
        /// Posts a status change for one job and sequence number. Success returns true. An
        /// incorrect-sequence-number error records an error status and alert text on the status
        /// object for PostObject to copy. Any other failure just returns false.
        /// </summary>
        private async Task<bool> UpdateJobEmployeeStatus(EmployeeStatusLocal status)
        {
            var result = new JObjectWithStatus(status);

            result.Add("jobNo", status.JobNo);
            result.Add("seqNo", status.seqNo);
            result.Add("newStatus", status.newStatus);
            result.Add("clearJob", status.clearJob);
            result.Add("partsPending", status.partsPending);
            result.Add("additionalEnrouteMinutes", status.AdditionalEnrouteMinutes);
            result.Add("isLastJob", status.IsLastJob);
            result.Add("sendDate", status.sendDate);
            // jobLevel is sent only when it has a value; otherwise the key is left out.
            if (status.jobLevel.HasValue)
                result.Add("jobLevel", status.jobLevel);

            var response = await PostObjectToSrvice<TpApiResponse>("UpdateJobEmployeeStatusExt", result);
            if (response is { Success: true })
                return true;

            // Error keys are compared against the numeric value of IncorrectSequenceNo in string
            // form. A reply that only carries other errors falls through to plain false.
            if (response is { Errors: { } } && response.Errors.Any(x => x.Key.Equals(((int)BusinessObjects.Enums.TpApiError.IncorrectSequenceNo).ToString())))
            {
                status.EntityStatus = EntityStatus.SynchronizedWithError;
                status.NotifyOptions = PostObjectNotifyOption.Alert | PostObjectNotifyOption.Notification;
                status.Message = "Incorrect sequence number.\r\nNeed to refresh data in Job List and try again";
            }

            return false;
        }

        /// <summary>
        /// Sends the comment text and its public flag. InsertTechnicalJobComment below builds the
        /// same fields for a different service method.
        /// </summary>
        private async Task<bool> InsertJobComment(JobCommentLocal comment)
        {
            var result = new JObjectWithStatus(comment);

            result.Add("jobNo", comment.JobNo);
            result.Add("comment", comment.comment);
            result.Add("isPublic", comment.IsPublic);

            return await PostObjectToSrvice<bool>("InsertJobComment", result);
        }

        private async Task<bool> InsertTechnicalJobComment(JobTechnicalCommentLocal comment)
        {
            var result = new JObjectWithStatus(comment);

            result.Add("jobNo", comment.JobNo);
            result.Add("comment", comment.comment);
            result.Add("isPublic", comment.IsPublic);

            return await PostObjectToSrvice<bool>("InsertTechnicalJobComment", result);
        }

        private async Task<bool> InsertJobResolution(JobResolutionLocal resolution)
        {
            var result = new JObjectWithStatus(resolution);

            result.Add("jobNo", resolution.JobNo);
            result.Add("resolution", resolution.resolution);

            return await PostObjectToSrvice<bool>("InsertJobResolution", result);
        }

        /// <summary>
        /// The signature image travels as a base64 string with its signature type.
        /// </summary>
        private async Task<bool> InsertJobSignature(JobSignatureLocal signature)
        {
            var result = new JObjectWithStatus(signature);

            result.Add("jobNo", signature.JobNo);
            result.Add("base64ImgString", signature.base64ImgString);
            result.Add("signatureType", signature.JobSignatureType);

            return await PostObjectToSrvice<bool>("InsertJobSignature", result);
        }

        private async Task<bool> SubmitProspect(LeadEntryLocal prospect)
        {
            // Maps the local lead fields to the parameter names the service expects.
            var result = new JObjectWithStatus(prospect);

            result.Add("address", prospect.leadAddress);
            result.Add("city", prospect.leadCity);
            result.Add("comment", prospect.leadComment);
            result.Add("name", prospect.leadName);
            result.Add("phone", prospect.leadPhone);
            result.Add("siteType", prospect.leadSiteType);
            result.Add("state", prospect.leadState);
            result.Add("zipCode", prospect.leadZipCode);
            result.Add("email", prospect.leadEmail);

            return await PostObjectToSrvice<bool>("SubmitProspect", result);
        }

        /// <summary>
        /// Public. It posts client log records outside the entity queue, with a false flag for
        /// JObjectWithStatus in place of an entity.
        /// </summary>
        public async Task<bool> SubmitClientLog(IEnumerable<ClientLogItem> records)
        {
            var result = new JObjectWithStatus(false);

            result.Add("records", JToken.FromObject(records));

            return await PostObjectToSrvice<bool>("SubmitClientLog", result);
        }

        private async Task<bool> SubmitContactPhones(ContactLocal contact)
        {
            var result = new JObjectWithStatus(contact);

            result.Add("siteNo", contact.SiteNo);
            result.Add("firstName", contact.FirstName);
            result.Add("lastName", contact.LastName);
            result.Add("relation", contact.Relationship);
            result.Add("pin", contact.PIN);
            result.Add("authority", contact.AuthorityLevel);
            result.Add("contactType", contact.ContactType);
            result.Add("contactNumber", contact.ContactNo);
            result.Add("contactLinkNumber", contact.ContactLinkNo);
            // Updated, deleted and inserted phones are sent as three separate arrays, so the
            // server gets the full change set in one call.
            result.Add("updatedPhones", JArray.FromObject(contact.Phones));
            result.Add("deletedPhones", JArray.FromObject(contact.DeletedPhones));
            result.Add("insertedPhones", JArray.FromObject(contact.InsertedPhones));

            return await PostObjectToSrvice<bool>("SubmitContactPhones", result);
        }

        private async Task<bool> UpdateSystemConfiguration(SystemConfiguration systemConfiguration)
        {
            // A fixed true flag is passed to JObjectWithStatus rather than the entity, so the
            // payload does not depend on the entity's Offline value.
            var result = new JObjectWithStatus(true);

            result.Add("systemConfiguration", JObject.FromObject(systemConfiguration));

            return await PostObjectToSrvice<bool>("UpdateSystemConfiguration", result);
        }

        private async Task<bool> UpdateZone(ZoneTemplateItemLocal zone)
        {
            var result = new JObjectWithStatus(zone);

            result.Add("systemNo", zone.SystemNo);
            result.Add("zoneId", zone.ZoneId);
            result.Add("equipLocationId", zone.ZoneEquipmentLocationId);

            return await PostObjectToSrvice<bool>("UpdateZone", result);
        }

        private async Task<bool> UpdateJobPartsCompleteStatus(JobPartsModelLocal parts)
        {
            var result = new JObjectWithStatus(parts);

            result.Add("jobNo", parts.JobNo);
            // PartsNo is first serialized to a JSON string, and that string is sent as the
            // parameter value.
            result.Add("partsNo", JsonConvert.SerializeObject(parts.PartsNo));

            return await PostObjectToSrvice<bool>("UpdateJobPartsCompleteStatus", result);
        }

        private async Task<bool> UpdateJobStatusLevelAsync(JobStatusLevelLocal job)
        {
            var result = new JObjectWithStatus(job);

            result.Add("jobNo", job.JobNo);

            // jobLevel is left out when JobStatusLevelNo is null.
            if (job.JobStatusLevelNo.HasValue)
                result.Add("jobLevel", job.JobStatusLevelNo);

            return await PostObjectToSrvice<bool>("UpdateJobStatusLevel", result).ConfigureAwait(false);
        }

        private async Task<bool> SubmitJhaForm(JhaFormLocal form)
        {
            // An empty form returns true without calling the service, so PostObject marks it
            // Synchronized and it leaves the queue.
            if (form.IsEmpty)
            {
                return true;
            }

            var jObject = new JObjectWithStatus(form);

            jObject.Add("form", JObject.FromObject(form.Model));

            return await PostObjectToSrvice<bool>("SubmitJhaForm", jObject);
        }

        private Task<bool> SentLiftInspectionEmail(LiftInspectionSendEmailLocal model)
        {
            // Builds a query string that starts with '&'. The email list is inserted as given and
            // sent through a GET call.
            string uri = string.Format(
                "&jobNo={0}&jobSeqNo={1}&docSeqNo={2}&emails={3}",
                model.JobNo,
                model.JobSeqNo,
                model.DocSeqNo,
                model.Emails);
            return GetObjectFromService<bool>("SendLiftInspectionByEmail", uri);
        }

        /// <summary>
        /// Three outcomes. Success returns true with the server's message on the document. A failed
        /// reply marks the document SynchronizedWithError with alert flags and the server's
        /// message. No response returns false and changes nothing.
        /// </summary>
        private async Task<bool> SubmitJobDocument(JobDocumentEntityLocal document)
        {
            var result = new JObjectWithStatus(document);

            result.Add("model", JObject.FromObject(document.Model));
            result.Add("docTypeId", (int)document.DocType);

            var response = await PostObjectToSrvice<TpApiResponse<DocManagementResponse>>("SubmitJobDocument", result);

            if (response is { Success: true })
            {
                document.Message = response.Response.Message;
                return true;
            }

            if (response is { Success: false })
            {
                document.EntityStatus = EntityStatus.SynchronizedWithError;
                document.NotifyOptions = PostObjectNotifyOption.Alert | PostObjectNotifyOption.Notification;
                document.Message = response.Response?.Message;
            }

            return false;
        }

        /// <summary>
        /// Same three-outcome pattern as SubmitJobDocument. The response type here exposes
        /// IsSuccess and Result, and the call goes to the job document service path.
        /// </summary>
        private async Task<bool> SubmitSystemImage(SystemImageLocal document)
        {
            var result = new JObjectWithStatus(document);

            result.Add("document", JObject.FromObject(document.Model));
            result.Add("docCode", (int)document.DocType);
            result.Add("jobNo", document.JobNo);
            result.Add("siteNo", document.SiteNo);
            result.Add("systemNo", document.SystemNo);
            result.Add("employeeActionNo", document.EmployeeActionNo);
            result.Add("clientRequestId", document.ClientRequestId);

            var response = await PostObjectToSrvice<global::TechPortal.Common.Models.ApiResponse<DocManagementResponse>>("UploadSystemUpdateImage", result, "api/JobDocument.svc/");

            if (response is { IsSuccess: true })
            {
                document.Message = response.Result.Message;
                return true;
            }

            if (response is { IsSuccess: false })
            {
                document.EntityStatus = EntityStatus.SynchronizedWithError;
                document.NotifyOptions = PostObjectNotifyOption.Alert | PostObjectNotifyOption.Notification;
                document.Message = response.Result.Message;
            }

            return false;
        }

        private async Task<bool> MdnUpgradeOfferSubmit(MdnUpgradeOfferLocal mdnUpgradeOffer)
        {
            var result = new JObjectWithStatus(mdnUpgradeOffer);

            result.Add("jobNo", mdnUpgradeOffer.JobNo);
            result.Add("resId", mdnUpgradeOffer.ResId);

            var response = await PostObjectToSrvice<global::TechPortal.Common.Models.ApiResponse<bool>>("Update3GOffer", result, "api/Resolution.svc/");

            // A null response or missing result gives false.
            return response?.GetResultValue() ?? false;
        }

        private async Task<bool> MdnCompleteOfferSubmit(MdnCompleteOfferLocal mdnUpgradeOffer)
        {
            var result = new JObjectWithStatus(mdnUpgradeOffer);

            result.Add("jobNo", mdnUpgradeOffer.JobNo);
            result.Add("resId", mdnUpgradeOffer.ResId);

            var response = await PostObjectToSrvice<global::TechPortal.Common.Models.ApiResponse<bool>>("Complete3GOffer", result, "api/Resolution.svc/");

            // Comparing with true gives the same result as the ?? false form above.
            return response?.GetResultValue() == true;
        }

        /// <summary>
        /// General path for models posted whole: the model is nested under paramName, "model" by
        /// default, and the service's boolean reply is the outcome.
        /// </summary>
        private async Task<bool> Submit<T>(T model, bool offline, string method, string paramName = "model")
        {
            var result = new JObjectWithStatus(offline);

            result.Add(paramName, JObject.FromObject(model));

            return await PostObjectToSrvice<bool>(method, result);
        }

        /// <summary>
        /// Like Submit, but returns the response object and accepts a service path, so callers can
        /// read IsSuccess.
        /// </summary>
        private async Task<ApiResponse> SubmitWithResponseAsync<T>(T model, bool offline, string method, string paramName = "model", string apiUrl = "")
        {
            var result = new JObjectWithStatus(offline);

            result.Add(paramName, JObject.FromObject(model));

            return await PostObjectToSrvice<ApiResponse>(method, result, apiUrl);
        }

        /// <summary>
        /// Typed variant, so callers can read fields of the result such as a new job number.
        /// </summary>
        private async Task<TelnoTor.Mobile.BusinessObjects.ApiResponse<T>> SubmitWithGenericResponseAsync<T>(object model,bool offline, string method, string paramName = "model", string apiUrl = "")
        {
            var result = new JObjectWithStatus(offline);

            result.Add(paramName, JObject.FromObject(model));

            return await PostObjectToSrvice<TelnoTor.Mobile.BusinessObjects.ApiResponse<T>>(method, result, apiUrl);
        }

        private async Task<bool> GetStatusMessages(StatusMessageLocal msg)
        {
            var service = DependencyResolutionManager.Resolve<IMiscServiceClient>();

            // A status name of exactly "On-site" fetches initial messages. Any other status
            // fetches clear-job messages.
            var response = msg.StatusName == "On-site"
                ? await service.GetInitialMessages(msg.JobNo, msg.SiteNo, msg.CustNo)
                : await service.GetClearJobMessages(msg.JobNo, msg.SiteNo, msg.CustNo);

            // Messages are stored only when the fetch succeeded. Its Success flag is also the post
            // outcome.
            if (response.Success)
                await SetStatusService.SaveStatusMessages(response.Response, msg.JobNo, msg.SeqNo, msg.EmpNo, msg.StatusName);

            return response.Success;
        }

        /// <summary>
        /// Failed posts only. Types on the one-time resend list go straight to
        /// SynchronizedWithError. Others step Pending, then PendingRemains2Attempts, then
        /// PendingRemains1Attempt, then SynchronizedWithError, one step per failure for which
        /// CheckTimeRetry returns true. So an entity reaches the error state after three such
        /// failures.
        /// </summary>
        private static bool HandleLocalEntityStatus(LocallyStoredEntity entity, List<string> messages, bool isPostedSuccessfully, bool notifyOnlyOnSuccess)
        {
            if (!isPostedSuccessfully)
            {
                if (Configuration.ClientOptions.OneTimeResendEntityList.Contains(entity.EntityType))
                {
                    entity.EntityStatus = EntityStatus.SynchronizedWithError;
                    // The error text replaces both the stored message and the single notification
                    // message, so the user sees the error instead of the pending notice.
                    entity.Message = messages[0] = NotificationMessages.GetErrorNotification(entity);
                }
                else
                {
                    switch (entity.EntityStatus)
                    {
                        case EntityStatus.Pending:
                            if (entity.CheckTimeRetry())
                                entity.EntityStatus = EntityStatus.PendingRemains2Attempts;
                            break;
                        case EntityStatus.PendingRemains2Attempts:
                            if (entity.CheckTimeRetry())
                                entity.EntityStatus = EntityStatus.PendingRemains1Attempt;
                            break;
                        case EntityStatus.PendingRemains1Attempt:
                            if (entity.CheckTimeRetry())
                            {
                                entity.EntityStatus = EntityStatus.SynchronizedWithError;
                                entity.Message = messages[0] = NotificationMessages.GetErrorNotification(entity);
                            }
                            break;
                    }
                }
            }

            return notifyOnlyOnSuccess;
        }

        private Task<bool> SendReceiptByEmail(EmailForReceiptLocal email)
        {
            // The full URL is built from the base ApiUrl, and the job, recipients and report type
            // and mode go in the query string.
            return GetFromServiceAsync<bool>(ApiUrl+ "api/SendReceiptByEmail",
                $"&jobNo={email.JobNo}&emails={email.Emails}&reportType={email.ReportType}&reportMode={email.ReportMode}");
        }
    }
}
