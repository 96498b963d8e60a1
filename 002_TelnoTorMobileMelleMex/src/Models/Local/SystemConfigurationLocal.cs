using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued change of a system configuration line.
    /// </summary>
    public class SystemConfigurationLocal : LocallyStoredEntity
    {
        public SystemConfiguration Model { get; set; }
    }
}
