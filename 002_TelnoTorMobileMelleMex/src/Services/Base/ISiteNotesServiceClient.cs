/*
 * Declares asynchronous reads of SiteNoteModel lists by site number, and the sending of one note
 * with a bool result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services.Base
{
    public interface ISiteNotesServiceClient
    {
        Task<List<SiteNoteModel>> GetSiteNotes(int siteNo);

        Task<bool> SendSiteNote(SiteNoteModel model);
    }
}
