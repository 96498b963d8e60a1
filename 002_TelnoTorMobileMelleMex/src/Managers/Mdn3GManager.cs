/*
 * Keeps MDN upgrade offers and each job's chosen 3G offer answer in local storage, fetched through
 * a resolution service client. Offers are replaced from the server only when it returns some.
 * Answers are mapped to SelectedResolutionModel and stamped with job and employee numbers, and the
 * save and the local lookup both use that same job and employee pair.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class Mdn3GManager : BaseManager, IMdn3GManager
    {
        private readonly IResolutionServiceClient _mdn3GServiceClient;

        public Mdn3GManager(SQLiteClient db, IResolutionServiceClient mdn3GServiceClient) : base(db)
        {
            _mdn3GServiceClient = mdn3GServiceClient;
        }

        public async Task GetRemoteMdnUpgradeOffersAsync()
        {
            var resolutions = await _mdn3GServiceClient.GetMdnUpgradeOffersAsync().ConfigureAwait(false);
            // A null or empty response keeps the offers already stored instead of clearing them.
            if (resolutions?.Count > 0)
            {
                await StorageClient.SaveAllAndRemoveInactiveAsync(resolutions);
            }
        }

        public async Task GetRemoteAnswer3GOfferAsync(int jobNo, int empNo)
        {
            var remoteOfferAnswer = await _mdn3GServiceClient.GetAnswer3GOfferAsync(jobNo).ConfigureAwait(false);
            // With no server answer, any local answer for this job stays as it is.
            if (remoteOfferAnswer == null)
            {
                return;
            }

            await SaveAnswer3GOfferAsync(remoteOfferAnswer, jobNo, empNo);
        }

        public async Task SaveAnswer3GOfferAsync(ResolutionModel offerAnswer, int jobNo, int empNo)
        {
            var newOfferAnswer = Mapper.Map<SelectedResolutionModel>(offerAnswer);
            newOfferAnswer.JobNo = jobNo;
            newOfferAnswer.EmpNo = empNo;

            // The predicate matches the same job and employee pair that GetLocalAnswer3GOfferAsync
            // reads by.
            await StorageClient.Save(newOfferAnswer, x => x.JobNo == jobNo && x.EmpNo == empNo).ConfigureAwait(false);
        }

        public Task<List<ResolutionModel>> GetLocalMdnUpgradeOffersAsync()
        {
            return StorageClient.Get<ResolutionModel>();
        }

        public Task<SelectedResolutionModel> GetLocalAnswer3GOfferAsync(int jobNo, int empNo)
        {
            return StorageClient.FirstOrDefault<SelectedResolutionModel>(x => x.JobNo == jobNo && x.EmpNo == empNo);
        }
    }
}
