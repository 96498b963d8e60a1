/*
 * Contract for site notes: saving a note, getting a site's notes from a remote or local source,
 * counting a site's notes, and resending a note.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Managers.Base
{
    public interface ISiteNotesManager
    {
        Task SaveSiteNote(SiteNoteModel model);
        Task<List<SiteNoteModel>> GetRemoteSiteNotes(int siteNo);
        Task<List<SiteNoteModel>> GetLocalSiteNotes(int siteNo);
        Task<int> CountOfSiteNotesForSite(int siteNo);
        Task ResendSiteNotes(SiteNoteModel model);
    }
}
