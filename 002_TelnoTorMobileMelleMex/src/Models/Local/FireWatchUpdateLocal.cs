/*
 * Locally stored entity that carries a FireWatch object in a public field.
 */
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Models.Local
{
    public class FireWatchUpdateLocal : LocallyStoredEntity
    {
        public FireWatch FireWatchModel;
    }
}
