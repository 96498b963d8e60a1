/*
 * Locally stored entity holding a nullable short job status level number.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    public class JobStatusLevelLocal : LocallyStoredEntity
    {
        public short? JobStatusLevelNo { get; set; }
    }
}
