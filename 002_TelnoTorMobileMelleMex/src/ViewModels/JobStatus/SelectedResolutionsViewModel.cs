/*
 * Shows the resolutions already chosen for one technician job and lets the user open a page to add
 * more. GetRemoteData pulls the job's selected resolutions from the event history service and
 * saves them to local storage. GetLocalData reads them back from storage, sorts them by
 * description, maps them to UI models and publishes them on the main thread. The constructor
 * starts the base class sync through GetSyncedData. The close action handed to the add page runs
 * GetSyncedDataAsync again, so the list refreshes after the user returns.
 */
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace TelnoTor.Mobile.MelleMex.ViewModels.JobStatus
{
    class SelectedResolutionsViewModel : JobStateBaseViewModel
    {
        #region membervariables
        /// <summary>
        /// Resolved once in the constructor and used only by GetRemoteData.
        /// </summary>
        private IEventHistoryServiceClient _eventHistoryService;
        private List<JobResolutionSelectedUiModel> _selectedResolutions;
        private ICommand _addResolutionsCommand;
        private ToolbarItemStatus _toolbarItemButtonStatus;
        #endregion
        #region inits
        public SelectedResolutionsViewModel(TechJobModel job)
        {
            techJob = job;
            _eventHistoryService = DependencyResolutionManager.Resolve<IEventHistoryServiceClient>();
            GetSyncedData();
            AddResolutionsCommand = GetThrottledCommand(AddResolitions);
        }
        #endregion

        #region props
        public List<JobResolutionSelectedUiModel> SelectedResolutions
        {
            get => _selectedResolutions;
            set
            {
                // List does not override Equals, so this compares references; GetLocalData assigns
                // a newly mapped list on each load, which passes the check.
                if (Equals(SelectedResolutions, value)) return;
                _selectedResolutions = value;
                // NoResolutions and ShouldStartSyncProgress are both computed from this list, so
                // they are announced along with it.
                NotifyPropertyChanged(nameof(NoResolutions));
                NotifyPropertyChanged($"{nameof(ShouldStartSyncProgress)}");
                NotifyPropertyChanged(nameof(SelectedResolutions));
            }
        }

        public ICommand AddResolutionsCommand
        {
            get => _addResolutionsCommand;
            set
            {
                if (Equals(_addResolutionsCommand, value)) return;
                _addResolutionsCommand = value;
                NotifyPropertyChanged($"{nameof(AddResolutionsCommand)}");
            }
        }

        /// <summary>
        /// True for both a null list and an empty one, because the null-conditional turns the
        /// comparison into null &gt; 0, which is false.
        /// </summary>
        public bool NoResolutions => !(SelectedResolutions?.Count > 0);
        public override ToolbarItemStatus ToolbarItemButtonStatus
        {
            get => _toolbarItemButtonStatus;
            set
            {
                if (_toolbarItemButtonStatus == value) return;
                _toolbarItemButtonStatus = value;
                NotifyPropertyChanged($"{nameof(ToolbarItemButtonStatus)}");
            }
        }
        #endregion
        #region methodhandlers

        /// <summary>
        /// True only when the list exists and holds at least one item; GetLocalData uses it to pick
        /// the toolbar state.
        /// </summary>
        protected override bool ShouldStartSyncProgress
        {
            get
            {
                var res = SelectedResolutions;
                return res is null ? false : res.Any();
            }
        }

        protected override async System.Threading.Tasks.Task GetLocalData(params object[] arg)
        {
            // Reads the locally stored selections for this job and the current employee number, so
            // it shows whatever was last saved to storage.
            var selected = await StorageClient.GetSelectedJobResolutionByJobNoAsync(techJob.JobNo, empNo)
                .ConfigureAwait(false);
            // Sorted by descr before mapping, so the UI list keeps alphabetical description order.
            var selRes = AutoMapper.Map<List<JobResolutionSelectedUiModel>>(
                selected.OrderBy(el => el.descr));
            // The assignments run on the main thread because ConfigureAwait(false) above may
            // resume on a background thread, and both raise bound notifications. The toolbar shows
            // Sync when at least one resolution exists, otherwise None.
            InvokeOnMainThread(() =>
            {
                SelectedResolutions = selRes;
                ToolbarItemButtonStatus = ShouldStartSyncProgress ? ToolbarItemStatus.Sync : ToolbarItemStatus.None;
            });
        }

        private async void AddResolitions()
        {
            // Passes the refresh action from GetOnClosePageAction, so the list reloads when the
            // add page closes.
            await ShowViewModelAsync<StatusResolutionsViewModel>(
                GetOnClosePageAction(), new object[] { techJob });
        }

        protected override async System.Threading.Tasks.Task GetRemoteData(params object[] arg)
        {
            // The server copy is only written to storage here; nothing is shown until GetLocalData
            // reads it back.
            System.Collections.Generic.List<Models.SQL.SelectedJobResolutionModel> remoteSelected = await _eventHistoryService
                .GetSelectedJobResolutions(techJob.JobNo, empNo)
                .ConfigureAwait(false);
            await
                StorageClient.SaveAll(remoteSelected, techJob.JobNo, techJob.EmpNo)
                    .ConfigureAwait(false);
        }

        public override System.Action<object[]> GetOnClosePageAction(string actionName = default(string), TechJobModel job = default(TechJobModel))
        {
            // The object[] argument is ignored; any close simply re-runs the full sync.
            return async _ =>
            {
                await GetSyncedDataAsync();
            }; ;
        }


        #endregion
    }
}
