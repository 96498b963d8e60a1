/*
 * Wraps a site job for grouped display; CommentsCount is null when Job or its Comments is null.
 */
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	internal class SiteJobUiModel : GropedUiModel
	{
		public SiteJobModel Job { get; set; }

		public string CommentsCount => Job?.Comments?.Count.ToString();
	}
}
