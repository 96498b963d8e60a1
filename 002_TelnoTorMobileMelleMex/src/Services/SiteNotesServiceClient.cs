/*
 * Service client for site notes: it fetches a site's notes by site number and posts a new note as
 * a JSON object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services.Base;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class SiteNotesServiceClient : TechMobileClient, ISiteNotesServiceClient
    {
        /// <summary>
        /// A failed call returns null rather than an empty list, so the caller keeps its local notes.
        /// </summary>
        public async Task<List<SiteNoteModel>> GetSiteNotes(int siteNo) =>
            await GetListFromService<SiteNoteModel>("GetSiteNotes", $"&siteNo={siteNo}", null);

        public async Task<bool> SendSiteNote(SiteNoteModel model)
        {
            // The request object is created from the note's Offline flag before any fields are
            // added.
            var result = new JObjectWithStatus(model.Offline);

            // Only these six fields are sent, under the parameter names InsertSiteNote expects.
            result.Add("siteNo", model.SiteNo);
            result.Add("csNo", model.CsNo);
            result.Add("note", model.Note);
            result.Add("author", model.Author);
            result.Add("startDate", model.StartDate);
            result.Add("endDate", model.EndDate);

            // Returns the bool that the InsertSiteNote call gives back.
            return await PostObjectToSrvice<bool>("InsertSiteNote", result);
        }
    }
}
