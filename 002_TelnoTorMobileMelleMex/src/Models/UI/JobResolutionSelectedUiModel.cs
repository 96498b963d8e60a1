/*
 * Gives a selected job resolution a label of its trimmed id and description joined by " - ".
 */
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	internal class JobResolutionSelectedUiModel : SelectedJobResolutionModel
	{
		public string IdAndDescription => PropertyHelper.AggregateStrings(jobres_id?.Trim(), descr?.Trim(), " - ");
	}
}
