using System.Collections.Generic;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    /// <summary>
    /// Queued completion of the given part lines of a job.
    /// </summary>
    public class JobPartsModelLocal : LocallyStoredEntity
    {
        public List<int> PartsNo { get; set; }
    }
}
