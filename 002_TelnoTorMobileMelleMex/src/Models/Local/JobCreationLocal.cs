using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued request to create a service job.
    /// </summary>
    public class JobCreationLocal : LocallyStoredEntity
    {
        public JobCreation Model { get; set; }
    }
}
