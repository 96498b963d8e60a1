/*
 * Adds UI state to a lift inspection document; email sending requires DocSeqNo below 10000.
 */
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	public class LiftInspectionDocModel : LiftInspectionDocSqlModel
	{
		public bool CanSendEmail => DocSeqNo < 10000;
		public bool IsEditable { get; set; }
		public string Title { get; set; }
	}
}
