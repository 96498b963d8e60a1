/*
 * Declares asynchronous ResolutionModel reads: a parameterless list, a list changed since a date,
 * and a single offer for one job number.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface IResolutionServiceClient
    {
        Task<List<ResolutionModel>> GetMdnUpgradeOffersAsync();
        Task<ResolutionModel> GetAnswer3GOfferAsync(int jobNo);

        Task<List<ResolutionModel>> GetMdnUpgradeOffersSinceFromDateAsync(DateTime changeDate);
    }
}
