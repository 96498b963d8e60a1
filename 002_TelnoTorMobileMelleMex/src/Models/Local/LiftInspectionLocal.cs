using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued lift inspection form.
    /// </summary>
    public class LiftInspectionLocal : LocallyStoredEntity
    {
        public LiftInspectionDto Model { get; set; }
    }
}
