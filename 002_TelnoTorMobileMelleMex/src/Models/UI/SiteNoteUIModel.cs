/*
 * Formats a site note's date span and author line for display.
 */
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	public class SiteNoteUIModel : SiteNoteModel
	{
		/// <summary>
		/// Without an EndDate the second slot is empty, so the result is the start date and a
		/// trailing space.
		/// </summary>
		public string NoteDate => string.Format(
								  "{0} {1}",
								  TimeHelper.FormatNonTodaysDate(StartDate),
								  EndDate.HasValue ? " – " + TimeHelper.FormatNonTodaysDate(EndDate.Value) : string.Empty);

		public string ByAuthor => string.Format(Texts.ByAuthor, Author);
	}
}
