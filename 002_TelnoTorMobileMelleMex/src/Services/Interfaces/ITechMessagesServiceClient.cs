/*
 * Declares one parameterless asynchronous read that returns TechMessageModel records.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services.Interfaces
{
    public interface ITechMessagesServiceClient
    {
        Task<List<TechMessageModel>> GetUnreadTechMessages();
    }
}
