/*
 * Declares the asynchronous contract for fetching, sending and checking CocForm records and for
 * listing changed CocFormListItemModel entries; every member returns a Task, so callers must await
 * each result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TechPortal.Common.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services.Base
{
    public interface ICocServiceClient
    {
        Task<List<CocForm>> GetCocModelsFromServerAsync(List<int> techjobsIds);

        Task<CocForm> GetCocFromServerAsync(int jobNo);

        Task<bool> SendCocAsync(CocForm cocForm);

        Task<bool> CheckForCocAsync(int jobNo);

        Task<List<CocFormListItemModel>> GetChangedCocFormItems(DateTime changedDate, int langId);
    }
}
