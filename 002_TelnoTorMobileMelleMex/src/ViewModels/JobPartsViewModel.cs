/*
 * Shows the parts of one technician job, keeps the locally stored parts in line with the server,
 * and opens modal pages for adding or editing a part. GetRemoteData makes local storage match the
 * server list, and GetLocalData reads storage back into the JobParts property on the main thread.
 * Init loads the data first and only then creates both commands, so AddJobPartCommand and
 * EditJobPartCommand stay null until that first load has finished. Each add or edit page is given
 * the close action from GetOnClosePageAction, so closing it reloads the list through
 * GetSyncedDataAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Helper;
using AutoMapper = TelnoTor.Mobile.MelleMex.AutoMapper;
using TelnoTor.Mobile.MelleMex.Services.JobParts;

using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.ViewModels.JobParts;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    class JobPartsViewModel : JobStateBaseViewModel
    {
        private List<JobPartUiModel> jobParts;
        private bool isShowPartsList;

        private const string AddEditJobPartActionName = "Add/Edit Job Part";

        public List<JobPartUiModel> JobParts
        {
            get
            {
                return jobParts;
            }
            set
            {
                if (Equals(this.JobParts, value))
                {
                    return;
                }
                jobParts = value;
                // ShouldStartSyncProgress is worked out from JobParts, so bindings to it are told
                // to refresh whenever the list is replaced.
                this.NotifyPropertyChanged(nameof(this.ShouldStartSyncProgress));
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// If true, PartsListView showing
        /// </summary>
        public bool IsShowPartsList
        {
            get
            {
                return this.isShowPartsList;
            }
            set
            {
                if (this.isShowPartsList == value)
                {
                    return;
                }

                this.isShowPartsList = value;
                this.NotifyPropertyChanged();
            }
        }

        public JobPartsViewModel(TechJobModel job)
        {
            this.techJob = job;
            this.Init();
        }

        /// <summary>
        /// Async void, so the constructor returns before loading ends. The list view stays hidden
        /// from the start of the load until the commands exist.
        /// </summary>
        private async void Init()
        {
            this.IsShowPartsList = false;
            await GetSyncedDataAsync(this.techJob.JobNo);

            this.AddJobPartCommand = this.GetThrottledCommand(async () => { await this.AddJobPartMethod(); }, () => this.techJob.PartCanBeAdded);
            // Can run only with a non-null parameter whose CanBeSaved is true, so parts that
            // cannot be saved cannot be opened for editing.
            this.EditJobPartCommand = this.GetThrottledCommand<object>(async p => { await this.EditJobPartMethod(p as JobPartUiModel); }, p => p != null && ((JobPartUiModel)p).CanBeSaved);

            this.IsShowPartsList = true;
        }

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            if (actionName == AddEditJobPartActionName)
            {
                // Ignores the page's close arguments and reloads the whole part list for the job.
                return async (args) => await GetSyncedDataAsync(this.techJob.JobNo);
            }
            else
            {
                return base.GetOnClosePageAction(actionName, job);
            }
        }

        protected override bool ShouldStartSyncProgress
        {
            get
            {
                return this.JobParts != null && this.JobParts.Any();
            }
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            // arg[0] must be the job number as a boxed int, or the cast throws.
            var parts = await this.StorageClient.GetJobPartsAsync((int)arg[0]).ConfigureAwait(false);
            var uiParts = AutoMapper.Map<List<JobPartUiModel>>(parts.OrderByDescending(x => x.jobline_no).ToList());
            uiParts.ForEach((item) => item.IsEditable = item.CanBeSaved);
            // The awaits above use ConfigureAwait(false) and may resume off the UI thread, so the
            // bound property is set on the main thread.
            this.InvokeOnMainThread(() => { this.JobParts = uiParts; });
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            var jobNo = (int)arg[0];

            var jobService = DependencyResolutionManager.Resolve<IJobPartsServiceClient>();
            var remote = await jobService.GetJobParts(jobNo).ConfigureAwait(false);

            var localParts = await this.StorageClient.GetJobPartsAsync(jobNo).ConfigureAwait(false);

            var obsoleteLocal = localParts.Where(lp => !remote.Any(rp => rp.job_no == lp.job_no && rp.jobline_no == lp.jobline_no)).ToList();

            foreach (var item in obsoleteLocal)
            {
                await this.StorageClient.DeleteJobPartAsync(item.job_no, item.jobline_no).ConfigureAwait(false);
            }

            await this.StorageClient.SaveAll(remote).ConfigureAwait(false);
        }

        protected async Task AddJobPartMethod()
        {
            try
            {
                // A new part starts with quantity 1, not completed, and linked to this job, its
                // system and the current employee.
                var newJobPart = new JobPartUiModel
                {
                    quantity = 1m,
                    job_no = this.techJob.JobNo,
                    IsCompleted = false,
                    systemNo = this.techJob.systemNo,
                    EmpNo = this.empNo
                };

                newJobPart.PartBehaviorOptions = this.techJob.PartBehaviorOptions;

                // The close action reloads the list once the add page closes, so a part added
                // there shows up here.
                await this.ShowModalNavViewModelAsync<AddJobPartViewModel>(this.GetOnClosePageAction(JobPartsViewModel.AddEditJobPartActionName, this.techJob), newJobPart, this.techJob);
            }
            catch (Exception x)
            {
                // Errors are reported and not passed on, so a failed navigation leaves the list as
                // it was.
                ReportService.Report(x);
            }
        }

        protected async Task EditJobPartMethod(JobPartUiModel jobPart)
        {
            try
            {
                // Does nothing while a sync is running, so the page does not open on data that is
                // still being replaced.
                if (this.IsProgress)
                {
                    return;
                }

                // The edit page works on a clone, so changes that are dropped never reach the list
                // item. Saved changes appear only after the reload on close.
                var clonedPart = ObjectHelper.Clone(jobPart);
                clonedPart.EmpNo = this.empNo;

                if (!string.IsNullOrEmpty(clonedPart.item_no))
                {
                    // Looks up the stored item whose Code equals the part's item_no to copy its
                    // equipment type onto the clone. If no item matches, the clone keeps its
                    // current value. ConfigureAwait(true) resumes on the calling context before
                    // the page is opened.
                    var item = await this.StorageClient.FirstOrDefault<JobItemModel>(x => x.Code == clonedPart.item_no).ConfigureAwait(true);

                    if (item != null)
                    {
                        clonedPart.ItemEquipmentTypeId = item.EquipmentTypeId;
                    }
                }
                await this.ShowModalNavViewModelAsync<EditJobPartViewModel>(this.GetOnClosePageAction(JobPartsViewModel.AddEditJobPartActionName, this.techJob), clonedPart, this.techJob);
            }
            catch (Exception x)
            {
                ReportService.Report(x);
            }
        }

        private ICommand addJobPartCommand;
        public ICommand AddJobPartCommand
        {
            get
            {
                return this.addJobPartCommand;
            }
            set
            {
                if (Equals(this.AddJobPartCommand, value))
                {
                    return;
                }

                this.addJobPartCommand = value;

                this.NotifyPropertyChanged();
            }
        }

        private ICommand editJobPartCommand;
        public ICommand EditJobPartCommand
        {
            get
            {
                return this.editJobPartCommand;
            }
            set
            {
                if (Equals(this.EditJobPartCommand, value))
                {
                    return;
                }

                this.editJobPartCommand = value;

                this.NotifyPropertyChanged();
            }
        }

        public bool PartCanBeAdded { get { return this.techJob.PartCanBeAdded; } }
    }
}
