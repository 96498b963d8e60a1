/*
 * Gets what has changed since a date, returned as a list of strings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface IDataSyncServiceClient
    {
        Task<List<string>> CheckItemsToSync(DateTime changeDate);
    }
}
