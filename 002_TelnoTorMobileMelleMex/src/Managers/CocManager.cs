/*
 * Moves COC forms between the server, the local SQLite store and locally saved COC document files.
 * Reads pull forms from the service and merge them into SQLite without overwriting local
 * unsynchronized edits. Document sync downloads a file through the job document manager only when
 * the form's document change date is newer than the local pointer's. Sends stamp the form, post
 * it, record the outcome in a LocallyStoredEntity notification linked from the form, then persist
 * the form and show a toast; ResendModelHelper decides whether a pending form may be sent again.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers.BackgroundSync;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services.Base;
using TechPortal.Common.Enums;
using TechPortal.Common.Models;
using Newtonsoft.Json;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class CocManager : ICocManager
    {
        /// <summary>
        /// Owns file storage and the document pointers that SyncCocDocumentsAsync compares change
        /// dates against.
        /// </summary>
        private readonly IJobDocumentManager _jobDocumentManager;
        private readonly ICocServiceClient _cocService;
        private readonly SQLiteClient _db;

        public CocManager(SQLiteClient db, ICocServiceClient cocService, IJobDocumentManager jobDocumentManager)
        {
            _db = db;
            _cocService = cocService;
            _jobDocumentManager = jobDocumentManager;
        }

        public async Task SyncCocDocumentAsync(CocForm cocForm)
        {
            await SyncCocDocumentsAsync(new List<CocForm> { cocForm }).ConfigureAwait(false);
        }

        public async Task SyncCocDocumentsAsync(List<CocForm> cocForms)
        {
            // Only forms marked as uploaded documents and carrying a change date are considered,
            // so the .Value further down cannot fail.
            var cocFormsToSync = cocForms.Where(x => x.IsUploadedAsDocument && x.DocumentChangeDate.HasValue);
            foreach (var coc in cocFormsToSync)
            {
                // A null JobNo becomes 0 here through GetValueOrDefault, so that form is looked up
                // and downloaded under job 0.
                var localCoc = await _db.GetDocPointerModelAsync(coc.JobNo.GetValueOrDefault(), TechDocCode.COC).ConfigureAwait(false);
                // The download runs when nothing is stored yet or the local copy is strictly
                // older. For example, a local 10:00 against a server 11:00 downloads, while equal
                // times skip.
                if (localCoc == null || localCoc.ChangeDate < coc.DocumentChangeDate)
                {
                    await _jobDocumentManager.DownloadFileAndSaveLocallyAsync(coc.JobNo.GetValueOrDefault(), TechDocCode.COC, coc.DocumentChangeDate.Value).ConfigureAwait(false);
                }
            }
        }

        public async Task SaveCocDocAsync(int jobNo, string fileName, string fileExtension, byte[] data)
        {
            // The same timestamp goes to the file pointer and to the form's DocumentChangeDate. A
            // later SyncCocDocumentsAsync then sees equal dates and does not download this file
            // again.
            var changeDate = DateTime.Now;
            await _jobDocumentManager.SaveFileLocallyAsync(jobNo, fileName, fileExtension, data, TechDocCode.COC, changeDate).ConfigureAwait(false);
            var cocForm = await GetCocFromDbAsync(jobNo).ConfigureAwait(false);
            // Without a local form the file and pointer are still kept, but no form is marked as
            // submitted.
            if (cocForm == null)
            {
                return;
            }
            cocForm.IsSubmitted = true;
            cocForm.IsUploadedAsDocument = true;
            cocForm.DocumentChangeDate = changeDate;
            await _db.SaveAsync(cocForm).ConfigureAwait(false);
        }

        public async Task<LocallyStoredDocPointerModel> GetCocDocPointerModelAsync(int jobNo)
        {
            return await _jobDocumentManager.GetLocallyStoredDocModelAsync(jobNo, TechDocCode.COC).ConfigureAwait(false);
        }

        public async Task<bool> DoesJobHaveCocFormAsync(int jobNo)
        {
            // The server is asked first. Local sources are used only when it reports no COC: a
            // submitted local form or one uploaded via document, and failing that any stored COC
            // document pointer.
            var isRemote = await _cocService.CheckForCocAsync(jobNo).ConfigureAwait(false);
            if (!isRemote)
            {
                var local = await GetCocFromDbAsync(jobNo).ConfigureAwait(false);
                isRemote = local?.IsSubmitted == true || local?.IsUploadedViaDocument() == true;
                if (!isRemote)
                {
                    isRemote = await _jobDocumentManager.GetLocallyStoredDocModelAsync(jobNo, TechDocCode.COC).ConfigureAwait(false) != null;
                }
            }

            return isRemote;
        }

        public async Task<CocForm> GetCocForJobAsync(int jobNo)
        {
            var coc = await _cocService.GetCocFromServerAsync(jobNo).ConfigureAwait(false);

            if (coc != null)
            {
                // The fetched form is merged into SQLite before it is returned, so later local
                // reads see it.
                await SynchronizeCocFormListAsync(new List<CocForm> { coc });
            }

            return coc;
        }

        public async Task<CocFormSqlModel> GetCocFromDbAsync(int jobNo)
        {
            return await _db.GetCocFormAsync(jobNo).ConfigureAwait(false);
        }

        public async Task<List<CocForm>> GetCocFormListByJobIdsListAsync(List<int> jobIds)
        {
            var resultModels = await _db.Get<CocFormSqlModel>().ConfigureAwait(false);

            // Filtering happens in memory after all COC rows are loaded.
            resultModels = resultModels.Where(x => jobIds.Contains(x.JobNo.Value)).ToList();

            return Mapper.Map<List<CocForm>>(resultModels);
        }

        public async Task LoadCocFormsForJobsAsync(List<int> jobIds)
        {
            var cocForms = await _cocService.GetCocModelsFromServerAsync(jobIds).ConfigureAwait(false);
            await SynchronizeCocFormListAsync(cocForms);
        }

        public async Task SendCocAsync(CocFormSqlModel cocForm)
        {
            // FirstSendTime and the employee fields are set only on a first send; ResendCocAsync
            // keeps the values already stored. With no App.Tech, both employee fields become null.
            cocForm.FirstSendTime = DateTime.Now;
            cocForm.EmployeeId = App.Tech?.emp_no.ToString();
            cocForm.EmployeeName = App.Tech?.name?.Trim();

            bool success = await SendCocToServiceAsync(cocForm).ConfigureAwait(false);

            ShowToast(success, cocForm);
        }

        public async Task ResendCocAsync(CocFormSqlModel cocForm)
        {
            // When ResendModelHelper refuses, nothing is sent or saved. A failed resend shows no
            // toast, so only a success is announced.
            if (ResendModelHelper.CanResend(cocForm))
            {
                var result = await SendCocToServiceAsync(cocForm).ConfigureAwait(false);
                if (result)
                {
                    ShowToast(true, cocForm);
                }
            }
        }

        /// <summary>
        /// Merges server forms into the local table. A remote form is kept when it is submitted, or
        /// when no local row for the same job is in a non-Synchronized state. Remote drafts
        /// therefore never replace pending local edits: local job 5 pending with remote job 5
        /// unsubmitted is skipped, while a submitted remote job 5 is saved.
        /// </summary>
        private async Task SynchronizeCocFormListAsync(List<CocForm> remoteCocForms)
        {
            // A null or empty list returns before the local table is read.
            if (remoteCocForms == null || !remoteCocForms.Any())
            {
                return;
            }

            var localCocForms = await _db.Get<CocFormSqlModel>().ConfigureAwait(false);

            // mapping and setting ids from local cocForms for remote items
            var cocsToSave = Mapper.Map<List<CocFormSqlModel>>(remoteCocForms.Where(r => r != null && (r.IsSubmitted
                || !localCocForms.Any(l => l.JobNo == r.JobNo && l.EntityStatus != EntityStatus.Synchronized))))
                .Where(x => x != null).ToList();
            // Each kept form takes the Id of the first local row with the same JobNo, so saving
            // updates that row instead of adding another. Forms without a JobNo match nothing and
            // keep their mapped Id.
            foreach (var item in cocsToSave)
            {
                var localCoc = localCocForms.FirstOrDefault(x =>
                {
                    if (item.JobNo != null)
                    {
                        return x.JobNo == item.JobNo;
                    }
                    return false;
                });

                if (localCoc != null)
                {
                    item.Id = localCoc.Id;
                }
            }

            await _db.SaveAllAsync(cocsToSave).ConfigureAwait(false);
        }

        private async Task<bool> SendCocToServiceAsync(CocFormSqlModel cocForm)
        {
            bool isCocSendSuccess = await _cocService.SendCocAsync(cocForm).ConfigureAwait(false);

            if (isCocSendSuccess)
            {
                cocForm.EntityStatus = EntityStatus.Synchronized;
            }
            else
            {
                // A failed post leaves the form for later resending, with its statuses set by
                // ResendModelHelper.
                ResendModelHelper.SetResendStatuses(cocForm);
            }

            // The notification must be saved first, because it sets LocallyStoredEntityId on the
            // form before the form is persisted below.
            await SaveCocNotification(cocForm).ConfigureAwait(false);

            // The form counts as submitted whether or not the post succeeded; EntityStatus tells
            // the two cases apart.
            cocForm.IsSubmitted = true;
            await _db.SaveAsync(cocForm).ConfigureAwait(false);

            return isCocSendSuccess;
        }

        private void ShowToast(bool success, CocFormSqlModel cocForm)
        {
            var message = CreateMessage(success, cocForm);

            PopupService.ShowToast(message);
        }

        private async Task SaveCocNotification(CocFormSqlModel cocForm)
        {
            // Reuses the notification the form already points to, so repeated failed sends update
            // one record. A null or unmatched id starts a new one.
            var cocNotification = await _db.FirstOrDefault<LocallyStoredEntity>(x => x.Id == cocForm.LocallyStoredEntityId).ConfigureAwait(false) ?? new LocallyStoredEntity();
            cocNotification.JsonString = JsonConvert.SerializeObject(cocForm);
            cocNotification.EntityStatus = cocForm.EntityStatus;
            cocNotification.JobNo = cocForm.JobNo.Value;
            cocNotification.TimeStamp = DateTime.Now;

            // The message follows the stored status, not the caller's success flag.
            var isSend = cocForm.EntityStatus == EntityStatus.Synchronized;
            cocNotification.Message = CreateMessage(isSend, cocForm);

            // The returned id is the key kept on the form while it is still unsent.
            int id = await _db.Save(cocNotification).ConfigureAwait(false);

            // Check if data is already sent.
            // If true, set LocallyStoredEntityId to null otherwise set to the primary key of the record.
            if (cocForm.EntityStatus == EntityStatus.Synchronized)
            {
                cocForm.LocallyStoredEntityId = null;
            }
            else
            {
                cocForm.LocallyStoredEntityId = id;
            }
        }

        private string CreateMessage(bool isSuccess, CocFormSqlModel cocForm)
        {
            string CreateCocMessage()
            {
                if (!isSuccess)
                {
                    return NotificationMessages.GetPendingNotification(cocForm);
                }
                return NotificationMessages.GetSuccessNotification(cocForm);
            }

            string CreateWosMessage()
            {
                if (!isSuccess)
                {
                    return Texts.NotificationsWorkOrderSummaryWillRetry;
                }
                return Texts.NotificationsWorkOrderSummarySuccess;
            }

            // Work order summaries use fixed texts; other forms get notification text built from
            // the form itself.
            return cocForm.IsWorkOrderSummary ? CreateWosMessage() : CreateCocMessage();
        }
    }
}
