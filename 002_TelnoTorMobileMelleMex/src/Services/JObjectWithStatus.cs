using Newtonsoft.Json.Linq;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;

namespace TelnoTor.Mobile.MelleMex.Services
{
    /// <summary>
    /// The body of a post to the service: it starts with "offline", which tells the server whether
    /// the data was made while the device had no connection; callers add the rest.
    /// </summary>
    public class JObjectWithStatus : JObject
    {
        public JObjectWithStatus(bool offline)
        {
            Add("offline", offline);
        }

        public JObjectWithStatus(LocallyStoredEntity entity) : this(entity.Offline)
        {
        }
    }
}
