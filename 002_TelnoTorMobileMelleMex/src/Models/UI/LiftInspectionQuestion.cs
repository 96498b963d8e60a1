/*
 * Holds one lift inspection question with its code, answer value and extra comment.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI
{
	public class LiftInspectionQuestion
	{
		public string Code { get; set; }
		public string Question { get; set; }
		public string Value { get; set; }
		public string OtherComment { get; set; }
	}
}
