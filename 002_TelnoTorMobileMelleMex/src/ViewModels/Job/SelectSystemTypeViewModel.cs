/*
 * Lists active system types so the user can pick a new type for a job's system, refreshing them
 * from the systems service into local storage and reading them back. The full active set is kept
 * in one list, and the bound list shows at most DisplayLimit rows of it, either the first rows or
 * those that match a filter. Picking a type asks for confirmation, posts a change request, stores
 * the requested id and description on the system record and goes back. Free entry opens
 * FreeEntrySystemTypeViewModel, and when that page closes with the EnterSystemType title this page
 * closes as well.
 */
namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using MelleMex.Builders.Interfaces;
    using MelleMex.CrossPlatformServices;
    using MelleMex.Helper;
    using MelleMex.Helpers;
    using MelleMex.Managers;
    using MelleMex.Models;
    using MelleMex.Models.Constants;
    using MelleMex.Models.Enums;
    using MelleMex.Models.SQL;
    using MelleMex.Models.UI;
    using MelleMex.Resources;
    using MelleMex.Services;
    using MelleMex.ViewModels.Base;

    #region

    #endregion

    public class SelectSystemTypeViewModel : BaseViewModel, IInitializable
    {
        private readonly TechJobUiModel _techJob;
        private readonly SystemInfoModel _system;
        private readonly ISystemTypeChangeRequestBuilder _systemTypeChangeRequestBuilder;
        private readonly ISystemsServiceClient _systemsServiceClient;
        private readonly IPostDataServiceClient _postDataService;

        private ICommand _selectItemCommand;
        private ICommand _clearCommand;
        private ICommand _filterCommand;
        private ICommand _openFreeEntryPageCommand;

        /// <summary>
        /// The rows on screen; always a slice of _allItems.
        /// </summary>
        private List<SystemTypeModel> _items = new List<SystemTypeModel>();
        /// <summary>
        /// Every active type read from storage; filtering and clearing always start from this list.
        /// </summary>
        private List<SystemTypeModel> _allItems = new List<SystemTypeModel>();

        public List<SystemTypeModel> Items
        {
            get => _items;

            set
            {
                // List equality is by reference, so each new list from filtering or clearing
                // notifies.
                if (Equals(Items, value))
                {
                    return;
                }

                _items = value;
                // The sync progress flag depends on Items, so it is refreshed alongside it.
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Caps the number of rows for both the initial list and filter results.
        /// </summary>
        protected int DisplayLimit => Configuration.ClientOptions.SystemTypesOnScreenLimitDefault;

        public ICommand SelectItemCommand =>
            _selectItemCommand ?? (_selectItemCommand = GetThrottledCommand(
                                       async x => { await SelectItem(x); })
                                  );

        public ICommand FilterCommand => _filterCommand ?? (_filterCommand = GetThrottledCommand(
                                              x => { FilterItems((string)x); }));

        /// <summary>
        /// Clearing restores the first DisplayLimit rows and drops any filter.
        /// </summary>
        public ICommand ClearCommand => _clearCommand ?? (_clearCommand = GetThrottledCommand(
                                             () => { SetIntialItems(); }));

        public ICommand OpenFreeEntryPageCommand => _openFreeEntryPageCommand ??
                                                    (_openFreeEntryPageCommand =
                                                        GetThrottledCommand(OpenFreeEntryPageAsync));

        /// <summary>
        /// True once at least one row is shown.
        /// </summary>
        protected override bool ShouldStartSyncProgress => Items?.Any() == true;

        public SelectSystemTypeViewModel(
            TechJobUiModel techJob,
            SystemInfoModel system,
            ISystemTypeChangeRequestBuilder systemTypeChangeRequestBuilder,
            ISystemsServiceClient systemsServiceClient)
        {
            _techJob = techJob;
            _system = system;
            _systemTypeChangeRequestBuilder = systemTypeChangeRequestBuilder;
            _systemsServiceClient = systemsServiceClient;
            _postDataService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
        }

        /// <summary>
        /// Arguments are passed straight on to the base sync.
        /// </summary>
        public Task InitializeAsync(params object[] args)
        {
            return GetSyncedDataAsync(args);
        }

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            // The free entry page closes with this title after saving, so this page also goes back
            // instead of returning to a list that was already used.
            if (actionName == ActionTitleConsts.EnterSystemType.Text)
            {
                // close select system type page also
                return async (x) =>
                {
                    await InvokeOnMainThreadAsync(async () => { await BackAsync(); });
                };
            }

            return base.GetOnClosePageAction(actionName, job);
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            InvokeOnMainThread(() => { IsBusy = true; });

            try
            {
                // Passes the smallest SqlDateTime value, converted to DateTime, as the date
                // argument.
                var systemTypes = await _systemsServiceClient.GetSystemTypes((DateTime)SqlDateTime.MinValue)
                    .ConfigureAwait(false);
                // Only active types are handed to storage.
                await StorageClient.SaveAllAndRemoveInactiveAsync(systemTypes.Where(x => x.IsActive).ToList());
            }
            catch (Exception ex)
            {
                // A failed fetch is only reported, so whatever is already stored can still be
                // shown.
                ReportService.Report(ex);
            }
            finally
            {
                InvokeOnMainThread(() => { IsBusy = false; });
            }
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            var systemTypes = await StorageClient
                .Get<SystemTypeModel>(x => x.IsActive).ConfigureAwait(false);
            // Replaces the full set, so later filters run over the newest stored data.
            _allItems = systemTypes;

            // Items is bound to the view, so it is set on the main thread.
            InvokeOnMainThread(SetIntialItems);
        }

        private void SetIntialItems()
        {
            Items = _allItems.Take(DisplayLimit).ToList();
        }

        private void FilterItems(string filter)
        {
            // A null or empty filter matches everything. Otherwise a type matches when its id or
            // description contains the filter, ignoring case; a null field never matches. For
            // example, "ab" matches id "XAB1". The cap is applied after matching, so matches
            // beyond the limit are not shown.
            Items = _allItems
                .Where(el =>
                    string.IsNullOrEmpty(filter)
                    || el.SysTypeId?.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0
                    || el.Description?.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0)
                .Take(DisplayLimit).ToList();
        }

        private async Task SelectItem(object item)
        {
            try
            {
                // Ignores anything that is not a system type, and does nothing when there is no
                // job.
                if (!(item is SystemTypeModel selectedItem) || _techJob == null)
                {
                    return;
                }

                // Only used in the confirmation text, e.g. "K12 - Kitchen"; the request and the
                // record get the id and description separately.
                var newSystemType = $"{selectedItem.SysTypeId} - {selectedItem.Description}";

                var confirmationMessage =
                    SystemTypeUpdateHelper.GenerateConfirmationMessage(_system, newSystemType, _techJob.JobNo);
                if (!await PopupService.ShowDialog(
                        NotificationMessages.DefaultPopupTitle,
                        confirmationMessage,
                        Texts.ButtonYes,
                        Texts.ButtonNo))
                {
                    return;
                }

                InvokeOnMainThread(() => { IsBusy = true; });

                var changeRequest = _systemTypeChangeRequestBuilder.Build(
                    _techJob,
                    _system.SystemNo,
                    selectedItem.SysTypeId,
                    selectedItem.Description,
                    empNo,
                    isOnline,
                    _system.EmployeeActionNo);
                // Posted before the local save, so a failed post leaves the record unchanged.
                await _postDataService.PostObjectTask(changeRequest,
                    PostObjectNotifyOption.Notification | PostObjectNotifyOption.Toast, false).ConfigureAwait(false);

                await UpdateSystem(selectedItem.SysTypeId, selectedItem.Description).ConfigureAwait(false);

                // Busy is cleared on this path just before going back.
                InvokeOnMainThread(async () =>
                {
                    IsBusy = false;
                    await BackAsync();
                });
            }
            catch (Exception ex)
            {
                // Errors are reported, not rethrown.
                ReportService.Report(ex);
            }
        }

        private Task OpenFreeEntryPageAsync()
        {
            // Job and system are passed in the order the free entry constructor takes them.
            return ShowViewModelAsync<FreeEntrySystemTypeViewModel>(new object[] { _techJob, _system });
        }

        /// <summary>
        /// Stores the catalogue id and description separately, whereas free entry puts the typed
        /// text in both.
        /// </summary>
        private async Task UpdateSystem(string systemId, string systemType)
        {
            _system.NewSysTypeRequestedId = systemId;
            _system.NewSysTypeRequestedDesc = systemType;
            await StorageClient.Save(_system).ConfigureAwait(false);
        }
    }
}
