/*
 * Declares sending one LocallyStoredEntity and submitting a batch of client log items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface IPostDataServiceClient
    {
        /// <summary>
        /// The default combines the Toast and Notification flags with a bitwise OR, and
        /// notifyOnlyOnSuccess defaults to false.
        /// </summary>
        Task<bool> PostObjectTask(LocallyStoredEntity entity, PostObjectNotifyOption notifyOption = PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, bool notifyOnlyOnSuccess = false);

        Task<bool> SubmitClientLog(IEnumerable<ClientLogItem> records);
    }
}
