/*
 * Lists the jobs of the current job's site, grouped by day with the newest day first, and opens
 * another job's comments when a row is tapped. The constructor starts the base sync through
 * GetSyncedData. GetRemoteData replaces the stored site jobs, then GetAdditionalRemoteDataAsync
 * fetches their comments, stores them and reloads local data. GetLocalData rebuilds a flat list of
 * header and job rows and assigns it on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class PreviousJobsCommentsViewModel : JobStateBaseViewModel
    {
        private List<SiteJobUiModel> _jobs;
        private SiteJobUiModel _selectedItem;

        public List<SiteJobUiModel> Jobs
        {
            get => _jobs;
            set
            {
                if (Equals(Jobs, value)) return;
                _jobs = value;
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(Jobs));
            }
        }

        /// <summary>
        /// Acts as a tap trigger: it navigates to the selected job's comments with the current
        /// EmpNo, then clears the selection so the same row can be tapped again; header rows also
        /// carry a job, so tapping one opens that job.
        /// </summary>
        public SiteJobUiModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value)) return;
                _selectedItem = value;
                NotifyPropertyChanged();
                var jobNo = _selectedItem?.Job?.JobNo;
                if (jobNo != null)
                    this.ShowViewModel<OtherJobCommentsViewModel>(new TechJobModel
                    {
                        EmpNo = this.techJob.EmpNo,
                        JobNo = jobNo.Value
                    });
                _selectedItem = null;
                NotifyPropertyChanged();
            }
        }

        public PreviousJobsCommentsViewModel(TechJobModel job)
        {
            techJob = job;
            GetSyncedData();
        }

        /// <summary>
        /// Sync progress is shown only when the list already has at least one job.
        /// </summary>
        protected override bool ShouldStartSyncProgress => Jobs?.Any() == true;

        protected override async Task GetLocalData(params object[] arg)
        {
            // Groups by calendar day; e.g. three jobs on one day and one on an earlier day give
            // header plus job 1, job 2, job 3, then header plus job 4.
            var jobsGrouped = (await StorageClient.GetSiteJobs(techJob.SiteNo).ConfigureAwait(false))
                .GroupBy(x => x.Date.Date)
                .OrderByDescending(it => it.Key);
            var jobsUi = new List<SiteJobUiModel>();
            foreach (var jobs in jobsGrouped)
            {
                jobsUi.Add(new SiteJobUiModel
                {
                    IsHeader = true,
                    HeaderText = TimeHelper.FormatDateValue(jobs.Key),
                    Job = jobs.FirstOrDefault()
                });
                // The header row already holds the first job of the day, so the loop starts at
                // index 1.
                var jobsCount = jobs.Count();
                if (jobsCount > 1)
                {
                    for (int i = 1; i < jobsCount; ++i)
                    {
                        jobsUi.Add(new SiteJobUiModel
                        {
                            Job = jobs.ElementAt(i)
                        });
                    }
                }
            }
            // Assigned on the main thread because the awaits above use ConfigureAwait(false) and
            // may continue on another thread.
            InvokeOnMainThread(() => Jobs = jobsUi);
        }


        protected override async Task GetRemoteData(params object[] arg)
        {
            var response = await DependencyResolutionManager.Resolve<IJobServiceClient>().GetSiteJobList(techJob.SiteNo)
                .ConfigureAwait(false);

            if (response.Success)
            {
                // Replaces the stored jobs whose SiteNo matches this site with the response list.
                await StorageClient.ReinsertAll(response.Response,
                        x => x.SiteNo == techJob.SiteNo)
                    .ConfigureAwait(false);
                // Comments are requested only for a non-empty list, which is passed as the first
                // argument.
                if (response.Response != null && response.Response.Any())
                    GetAdditionalRemoteDataSafely(response.Response);
            }
        }

        /// <summary>
        /// args[0] must be the List&lt;SiteJobModel&gt; that GetRemoteData passes; any other type
        /// makes the cast throw.
        /// </summary>
        protected override async Task GetAdditionalRemoteDataAsync(params object[] args)
        {
            var commentsResponse = await DependencyResolutionManager.Resolve<IJobServiceClient>()
                .GetSiteJobsComments((List<SiteJobModel>)args[0]).ConfigureAwait(false);
            if (commentsResponse.Success)
            {
                await StorageClient.SaveSiteJobs(commentsResponse.Response, techJob.SiteNo)
                    .ConfigureAwait(false);
                // Reloads local data so the rebuilt list reflects the newly stored comments.
                await GetLocalDataAsync().ConfigureAwait(false);
            }
        }
    }
}
