using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued trainer time.
    /// </summary>
    public class TrainerTimeLocal : LocallyStoredEntity
    {
        public TrainerTime Model { get; set; }
    }
}
