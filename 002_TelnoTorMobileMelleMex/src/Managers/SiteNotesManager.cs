/*
 * Reads site notes from the local store and the site notes service, and sends new or pending
 * notes. SendSiteNote sets the note's entity status from the service result. The public save
 * methods may then show a toast, and they store the note locally whether sending worked or not.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers.BackgroundSync;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Services.Base;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class SiteNotesManager : ISiteNotesManager
    {
        private readonly SQLiteClient _sqliteClient;
        private readonly ISiteNotesServiceClient _siteNotesService;

        public SiteNotesManager()
        {
            _siteNotesService = DependencyResolutionManager.Resolve<ISiteNotesServiceClient>();
            _sqliteClient = App.DataClient;
        }

        public async Task<List<SiteNoteModel>> GetLocalSiteNotes(int siteNo) => await _sqliteClient.GetAllSiteNotesForSiteAsync(siteNo).ConfigureAwait(false);

        public async Task<int> CountOfSiteNotesForSite(int siteNo)
        {
            var siteNotes = await _sqliteClient.GetAllSiteNotesForSiteAsync(siteNo).ConfigureAwait(false);
            // A null result from the store counts as zero notes.
            return siteNotes?.Count ?? 0;
        }

        public async Task<List<SiteNoteModel>> GetRemoteSiteNotes(int siteNo)
        {
            var siteNotes = await _siteNotesService.GetSiteNotes(siteNo).ConfigureAwait(false);
            // When the service returns null, the local store is left untouched and an empty list
            // comes back. Otherwise the caller gets the store's sync result rather than the raw
            // service list.
            return siteNotes == null ? new List<SiteNoteModel>() : await _sqliteClient.SyncSiteNotesAsync(siteNotes, siteNo).ConfigureAwait(false);
        }

        public async Task SaveSiteNote(SiteNoteModel model)
        {
            // FirstSendTime is stamped with local time only here, never on resends.
            model.FirstSendTime = System.DateTime.Now;
            var success = await SendSiteNote(model).ConfigureAwait(false);
            // A toast shows either way, with a success or pending message chosen by the send
            // result.
            ShowToast(success, model);
            await _sqliteClient.Save(model).ConfigureAwait(false);
        }

        public async Task ResendSiteNotes(SiteNoteModel model)
        {
            var success = await SendSiteNote(model).ConfigureAwait(false);
            // Unlike SaveSiteNote, a failed resend shows no toast. The note is still saved with
            // the statuses SendSiteNote set.
            if (success)
            {
                ShowToast(success, model);
            }
            await _sqliteClient.Save(model).ConfigureAwait(false);
        }

        private async Task<bool> SendSiteNote(SiteNoteModel model)
        {
            var success = await _siteNotesService.SendSiteNote(model).ConfigureAwait(false);
            if (success)
            {
                model.EntityStatus = EntityStatus.Synchronized;
            }
            else
            {
                ResendModelHelper.SetResendStatuses(model);
            }
            return success;
        }

        private void ShowToast(bool success, SiteNoteModel siteNote)
        {
            PopupService.ShowToast(success ? NotificationMessages.GetSuccessNotification(siteNote) : NotificationMessages.GetPendingNotification(siteNote));
        }
    }
}
