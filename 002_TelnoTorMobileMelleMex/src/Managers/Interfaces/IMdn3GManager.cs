/*
 * Gets upgrade offers and a job's 3G offer answer from a remote source, saves an answer per job
 * and employee, and reads both back locally. The remote calls return no data; only the local calls
 * return offers and answers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Managers.Interfaces
{
    public interface IMdn3GManager
    {
        Task GetRemoteMdnUpgradeOffersAsync();

        Task GetRemoteAnswer3GOfferAsync(int jobNo, int empNo);

        Task SaveAnswer3GOfferAsync(ResolutionModel offerAnswer, int jobNo, int empNo);

        Task<List<ResolutionModel>> GetLocalMdnUpgradeOffersAsync();

        Task<SelectedResolutionModel> GetLocalAnswer3GOfferAsync(int jobNo, int empNo);
    }
}
