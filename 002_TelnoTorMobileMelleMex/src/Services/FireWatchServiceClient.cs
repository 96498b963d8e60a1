/*
 * Fetches, caches and updates fire watch records keyed by job, employee and sequence number. Reads
 * ask the web service first and save any result with a positive Id into the local SQLite store.
 * When the service gives nothing usable, they fall back to the matching local record. Updates are
 * posted through the post data service with both toast and notification feedback.
 * CompleteFireWatchIfExistAsync stamps an end time on an open local record and then posts it the
 * same way.
 */
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class FireWatchServiceClient : TechMobileClient, IFireWatchServiceClient
    {
        private readonly IPostDataServiceClient _postDataService;
        private SQLiteClient Db => App.DataClient;

        public FireWatchServiceClient()
        {
            _postDataService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
        }

        public async Task<FireWatchModel> GetFireWatchAsync(int jobNo, int empNo, int seqNo)
        {
            // empNo is not sent to the service; it only narrows the local fallback query.
            FireWatchModel fireWatch = await GetObjectFromService<FireWatchModel>("GetFireWatch",
                                         string.Format("&jobNo={0}&seqNo={1}", jobNo, seqNo)).ConfigureAwait(false);
            // A null result makes the lifted comparison false, so it takes the local fallback like
            // an Id of zero.
            if (fireWatch?.Id > 0)
            {
                await Db.Save(fireWatch).ConfigureAwait(false);
            }
            else
            {
                fireWatch = await Db.FirstOrDefault<FireWatchModel>(x => x.EmpNo == empNo && x.JobNo == jobNo && x.SeqNo == seqNo).ConfigureAwait(false);
            }

            return fireWatch;
        }

        public Task<bool> UpdateFireWatchAsync(FireWatchUpdateLocal fireWatch)
        {
            return _postDataService.PostObjectTask(fireWatch, Models.Enums.PostObjectNotifyOption.Toast | Models.Enums.PostObjectNotifyOption.Notification);
        }

        public async Task CompleteFireWatchIfExistAsync(int jobNo, int empNo, int seqNo)
        {
            FireWatchModel fireWatch = await Db.FirstOrDefault<FireWatchModel>(x => x.EmpNo == empNo && x.JobNo == jobNo && x.SeqNo == seqNo).ConfigureAwait(false);
            // Only records that exist, have a positive Id and have no end time yet are closed; any
            // other record is left unchanged.
            if (fireWatch != null && fireWatch.Id > 0 && !fireWatch.TimeEnd.HasValue)
            {
                fireWatch.TimeEnd = DateTime.Now;
                IFireWatchServiceClient emergClient = DependencyResolutionManager.Resolve<IFireWatchServiceClient>();
                await UpdateFireWatchAsync(new FireWatchUpdateLocal() { FireWatchModel = fireWatch, JobNo = jobNo }).ConfigureAwait(false);
            }
        }
    }
}
