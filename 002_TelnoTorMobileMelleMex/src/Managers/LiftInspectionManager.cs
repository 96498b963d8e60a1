/*
 * Keeps lift inspection documents for a job, keyed by job number and job sequence number, in the
 * local SQLite store in step with the job service. Locally created documents get sequence numbers
 * above 10000. The sync step uses that range, together with the send state of a related stored
 * entity, to decide which local rows to drop before it writes every server row.
 */
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Data;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models;
using System.Threading.Tasks;
using System.Linq;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class LiftInspectionManager : ILiftInspectionManager
    {
        private readonly SQLiteClient _db;
        private readonly IJobServiceClient _serviceClient;

        /// <summary>
        /// Takes the shared App.DataClient and resolves the service client from the static
        /// container, so both must be available when the manager is built.
        /// </summary>
        public LiftInspectionManager()
        {
            _db = App.DataClient;
            _serviceClient = DependencyResolutionManager.Resolve<IJobServiceClient>();
        }

        public Task<List<LiftInspectionDocSqlModel>> GetLiftinspectionsForRelatedJob(int jobNo, int jobSeqNo)
        {
            return _db.GetLiftInspectionsRelatedToJob(jobNo, jobSeqNo);
        }

        public async Task<List<LiftInspectionDoc>> GetLiftinspectionsFromServer(int jobNo, int jobSeqNo)
        {
            return await _serviceClient.GetLiftInspections(jobNo, jobSeqNo).ConfigureAwait(false);
        }

        public async Task SaveLiftInspectionDocToLocalDb(LiftInspectionDoc liftInspection)
        {
            // Numbers the new document one above the job's highest stored sequence, with a floor
            // of 10000. For example, a maximum of 42 gives DocSeqNo 10001, and a maximum of 10005
            // gives 10006.
            var maxDocSeqNoForJob = await _db.GetMaxDocSequenceNoForJob(liftInspection.JobNo, liftInspection.JobSeqNo).ConfigureAwait(false);
            if (maxDocSeqNoForJob < 10000)
            {
                maxDocSeqNoForJob = 10000;
            }
            liftInspection.DocSeqNo = maxDocSeqNoForJob + 1;
            // DocSeqNo is set on the business object before mapping so the stored row carries it.
            // A null mapping result is only reported, not saved.
            var sqlModel = AutoMapper.Map<LiftInspectionDocSqlModel>(liftInspection);
            if (sqlModel != null)
            {
                await _db.Save(sqlModel);
            }
            else
            {
                ReportService.Track($"LiftInspectionDoc have wrong type - {liftInspection.GetType()} at SaveLiftInspectionDocToLocalDb");
            }
        }

        public async Task SyncLiftInspectionsWithLocalDb(List<LiftInspectionDoc> remoteLiftInspections, int jobNo, int jobSeqNo)
        {
            var localLiftInspectionDocs = await GetLiftinspectionsForRelatedJob(jobNo, jobSeqNo).ConfigureAwait(false);
            var remoteLiftInspectionSqlModels = AutoMapper.Map<List<LiftInspectionDocSqlModel>>(remoteLiftInspections);
            var listToDelete = new List<LiftInspectionDocSqlModel>();
            foreach (var item in localLiftInspectionDocs)
            {
                // A local row with no related inspection id is dropped when no server row has the
                // same job number, job sequence number and DocSeqNo.
                if (!item.RelatedLiftInspectionId.HasValue)
                {
                    if (remoteLiftInspectionSqlModels.FirstOrDefault(x => x.JobNo == item.JobNo && x.JobSeqNo == item.JobSeqNo && x.DocSeqNo == item.DocSeqNo) == null)
                    {
                        listToDelete.Add(item);
                    }
                }
                else
                {
                    var relatedInspectionDoc = await App.DataClient.FirstOrDefault<LocallyStoredEntity>(x => x.Id == item.RelatedLiftInspectionId);
                    // A row tied to a related stored entity is dropped once that entity failed to
                    // send. For locally numbered rows above 10000, it is also dropped once that
                    // entity was sent successfully.
                    if ((item.DocSeqNo > 10000 && relatedInspectionDoc.IsSuccessfullySentToServer) || relatedInspectionDoc.IsFailedToSentToServer)
                    {
                        listToDelete.Add(item);
                    }
                }
            }
            await _db.DeleteAll<LiftInspectionDocSqlModel>(listToDelete, nameof(LiftInspectionDocSqlModel), "_id").ConfigureAwait(false);
            await _db.SaveAll(remoteLiftInspectionSqlModels).ConfigureAwait(false);
        }
    }
}
