using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class TechMessagesServiceClient : TechMobileClient, ITechMessagesServiceClient
    {
        /// <summary>
        /// On failure the base class returns an empty list, so no message is shown.
        /// </summary>
        public async Task<List<TechMessageModel>> GetUnreadTechMessages() =>
            await GetListFromService<TechMessageModel>("GetUnreadTechMessages");
    }
}
