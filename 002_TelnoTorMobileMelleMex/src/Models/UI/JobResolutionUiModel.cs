/*
 * Gives a job resolution a label of its trimmed id and description joined by " - ".
 */
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	internal class JobResolutionUiModel : JobResolutionModel
	{
		public string IdAndDescription => PropertyHelper.AggregateStrings(jobres_id?.Trim(), descr?.Trim(), " - ");
	}
}
