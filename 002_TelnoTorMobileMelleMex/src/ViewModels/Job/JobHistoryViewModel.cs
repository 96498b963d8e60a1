/*
 * Shows the status history of one job, read from local storage. Through the base sync flow,
 * GetLocalData reads the stored rows and publishes them, and GetRemoteData hands remote loading
 * for the job number to JobHistoryHelper along with the storage client. InitializeAsync simply
 * starts that flow. The service client is resolved once in the constructor.
 */
using System;
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.UI;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.Models;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Essentials;
using TelnoTor.Mobile.MelleMex.Data;
using AutoMapper;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    public class JobHistoryViewModel : JobStateBaseViewModel, IInitializable
    {
        private readonly IJobHistoryServiceClient _jobHistoryServiceClient;
        IEnumerable<JobHistoryUiModel> gqn;

        public IEnumerable<JobHistoryUiModel> History
        {
            get => gqn;
            set
            {
                if (Equals(History, value))
                {
                    return;
                }

                gqn = value;

                NotifyPropertyChanged();
            }
        }

        public JobHistoryViewModel(TechJobUiModel jobModel, CrossPlatformServices.IContainerProvider containerProvider)
                : base(containerProvider)
        {
            _jobHistoryServiceClient = containerProvider.Resolve<IJobHistoryServiceClient>();
            techJob = jobModel;
        }

        public Task InitializeAsync(params object[] args)
        {
            return GetSyncedDataAsync(args);
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            // Orders newest change first, then higher SeqNo first. Rows still tied are ordered by
            // their status's position in the priority array, highest first. A status missing from
            // the array gets -1 and sorts after any listed status.
            var localData = from h in await StorageClient.Get<JobHistoryModel>(h => h.JobNo == techJob.JobNo) orderby h.ChangeDate descending, h.SeqNo descending, Array.IndexOf(TechJobHelper.JobStatusPriorityOrderArray, h.Status) descending
                            select h;

            // Maps the storage rows to UI models, one for one, in the sorted order.
            var history = Mapper.Map<List<JobHistoryUiModel>>(localData);

            InvokeOnMainThread(() =>
            {
                // Set on the main thread because it drives bound UI.
                History = history;
            });
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            await Helpers.JobHistoryHelper.LoadRemoteJobHistoryDataAsync(_jobHistoryServiceClient, StorageClient, techJob.JobNo).ConfigureAwait(false);
        }

        /// <summary>
        /// This page does not start the base class's sync progress.
        /// </summary>
        protected override bool ShouldStartSyncProgress => false;
    }
}
