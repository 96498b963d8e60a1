/*
 * Asks the service, through its GetClassesToSync method, which data classes changed since a date
 * and returns their names, with the date in TimeHelper's transfer format.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class DataSyncServiceClient : TechMobileClient, IDataSyncServiceClient
    {
        public async Task<List<string>> CheckItemsToSync(System.DateTime changeDate)
        {
            return await GetListFromService<string>("GetClassesToSync", "&changeDate=" + TimeHelper.ToTransferDateTimeString(changeDate));
        }
    }
}
