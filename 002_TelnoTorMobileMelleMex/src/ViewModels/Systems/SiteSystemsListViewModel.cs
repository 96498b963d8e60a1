/*
 * Lists the systems on a job's site and opens pages that change a system's type, edit its panel
 * location or upload images for it. SiteSystemsListViewModel supplies the remote and local data
 * steps for the base sync. The remote step asks the systems manager to fetch and save the site's
 * systems. The local step reads the stored copy, maps it to UI models and assigns it on the main
 * thread. The same sync runs on initialization and again when a child page closes.
 * UploadSystemImageViewModel turns each image into a stored system-image entity, and after sending
 * it calls back into the list to reload and then navigates back.
 */
using AutoMapper;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Models.UI.SendImage;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TelnoTor.Mobile.MelleMex.ViewModels.SendImage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TechPortal.Common.Enums;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Systems
{
    public class SiteSystemsListViewModel : BaseViewModel, IInitializable
    {
        private readonly TechJobUiModel _techJob;

        /// <summary>
        /// Without a job, SiteNo and JobNo become 0, and the manager is then queried with 0.
        /// </summary>
        public int SiteNo => _techJob?.SiteNo ?? 0;
        protected int JobNo => _techJob?.JobNo ?? 0;

        private readonly ISystemsManager _systemsManager;

        /// <summary>
        /// Derived from Systems, which is why the Systems setter also raises a change for this
        /// property.
        /// </summary>
        protected override bool ShouldStartSyncProgress => Systems?.Any() == true;

        private List<SystemInfoUiModel> _systems = new List<SystemInfoUiModel>();
        public List<SystemInfoUiModel> Systems
        {
            get => _systems;
            set
            {
                // Equals on two lists compares references, so only re-assigning the same instance
                // is skipped, and any new list notifies even with identical content.
                if (Equals(Systems, value))
                    return;

                _systems = value;
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(Systems));
            }
        }

        private ICommand _updateSystemTypeCommand;
        /// <summary>
        /// Each command is built once on first access and cached, and it receives the tapped list
        /// item as its parameter.
        /// </summary>
        public ICommand UpdateSystemTypeCommand =>
            _updateSystemTypeCommand ?? (_updateSystemTypeCommand = GetThrottledCommand(async sys => await OpenSelectSystemTypePageAsync(sys)));

        private ICommand _editPanelLocationCommand;
        public ICommand EditPanelLocationCommand =>
            _editPanelLocationCommand ?? (_editPanelLocationCommand = GetThrottledCommand(async sys => await OpenEditPanelLocationPageAsync(sys)));

        private ICommand _uploadSystemImagesCommand;
        public ICommand UploadSystemImagesCommand =>
            _uploadSystemImagesCommand ?? (_uploadSystemImagesCommand = GetThrottledCommand(async sys => await OpenUploadSystemImagePageAsync(sys)));

        public SiteSystemsListViewModel(TechJobUiModel job, ISystemsManager systemsManager) : base(null)
        {
            _techJob = job;
            _systemsManager = systemsManager;
        }

        public Task InitializeAsync(params object[] args) => GetSyncedDataAsync(args);

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job) =>
             async args => await GetSyncedDataAsync(args);

        /// <summary>
        /// Errors are reported and swallowed, so a failed fetch does not throw to the sync. IsBusy
        /// is reset in every case.
        /// </summary>
        protected override async Task GetRemoteData(params object[] arg)
        {
            InvokeOnMainThread(() => IsBusy = true);

            try
            {
                // ConfigureAwait(false) lets the rest run off the UI thread, which is why IsBusy
                // and Systems are set through InvokeOnMainThread.
                await _systemsManager.GetAndSaveRemoteSystemsInfoAsync(JobNo, SiteNo).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                InvokeOnMainThread(() => IsBusy = false);
            }
        }

        protected override Task GetLocalData(params object[] arg) => LoadSystemsAsync();

        private async Task LoadSystemsAsync()
        {
            List<SystemInfoModel> systems = await _systemsManager.GetLocalSystemsInfoAsync(JobNo, SiteNo).ConfigureAwait(false);
            var uiSystems = Mapper.Map<List<SystemInfoUiModel>>(systems);

            InvokeOnMainThread(() => Systems = uiSystems);
        }

        private Task OpenSelectSystemTypePageAsync(object system)
        {
            // A parameter that is not a SystemInfoUiModel opens the page with a null system.
            return ShowViewModelAsync<SelectSystemTypeViewModel>(_techJob, system is SystemInfoUiModel sys ? Mapper.Map<SystemInfoModel>(sys) : null);
        }

        private Task OpenEditPanelLocationPageAsync(object system)
        {
            var systemModel = system is SystemInfoUiModel sys ? Mapper.Map<SystemInfoModel>(sys) : null;
            // The panel location falls back to an empty string, so the edit page never receives
            // null text.
            return ShowViewModelAsync<PanelLocationEditViewModel>(_techJob, systemModel, systemModel?.PanelLocation ?? string.Empty);
        }

        private Task OpenUploadSystemImagePageAsync(object obj)
        {
            var system = obj is SystemInfoUiModel sys ? Mapper.Map<SystemInfoModel>(sys) : null;
            // Images can only be uploaded after the system type was updated; a null system or a
            // false flag shows a dialog instead. This also ensures the upload page always gets a
            // non-null system.
            if (system?.IsSysTypeUpdated != true)
                return PopupService.ShowDialog(Texts.SystemTypeUpdateSystemTypeWasNotUpdated);

            // The upload page gets this delegate to reload the list from local data only; no
            // remote fetch is made.
            Task RefreshSystemsDelegate() => LoadSystemsAsync();
            return ShowViewModelAsync<UploadSystemImageViewModel>(_techJob, system, new Func<Task>(RefreshSystemsDelegate));
        }
    }

    public class UploadSystemImageViewModel : SendImageViewModel
    {
        private readonly SystemInfoModel _system;
        private readonly Func<Task> _refreshSystemsDelegate;
        public override string Title => Texts.UploadSystemImages;
        /// <summary>
        /// Dereferences _system directly, which relies on the list page passing a non-null system.
        /// </summary>
        public override string PageHeader => string.Format(Texts.SystemNo, _system.SystemNo);

        public int JobNo => techJob?.JobNo ?? 0;

        public UploadSystemImageViewModel(TechJobModel job, SystemInfoModel system, Func<Task> refreshSystemsDelegate) : base(job)
        {
            _system = system;
            _refreshSystemsDelegate = refreshSystemsDelegate;
            ShouldEnterJobNo = false;
        }

        protected override async Task<LocallyStoredEntity> PrepareImageAsync(StringImageSource source)
        {
            // Comments joins the image fields, e.g. category "Panel", description "Front",
            // comments "scratched" gives "Panel : Front - scratched".
            var doc = new JobDocument
            {
                JobNo = JobNo,
                JobSeqNo = (int)techJob?.seqNo,
                FileName = source.FileName,
                Comments = $"{source.Category} : {source.Description} - {source.Comments}",
                DocContentString = source.ImageAsString,
                DocChangeDate = DateTime.Now
            };
            var local = new SystemImageLocal
            {
                Model = doc,
                JobNo = JobNo,
                DocType = TechDocCode.SmartPhoneOneTime,
                SiteNo = _system.SiteNo,
                SystemNo = _system.SystemNo,
                ClientRequestId = _system.EmployeeActionNo == null ? await GetClientRequestIdAsync() : null,
                EmployeeActionNo = _system.EmployeeActionNo
            };
            return local;
        }

        private async Task<string> GetClientRequestIdAsync()
        {
            // Loads every stored SystemTypeChangeRequestLocal for this employee and job. It takes
            // the newest one for this system that has a non-empty ClientRequestId, or returns null
            // if there is none.
            var objects = await StorageClient.Get<LocallyStoredEntity>(l => l.EntityType == nameof(SystemTypeChangeRequestLocal) &&
                                                                            l.EmpNo == empNo &&
                                                                            l.JobNo == JobNo)
                                            .ConfigureAwait(false);

            var result =
                objects.OrderByDescending(x => x.TimeStamp).Select(x => x.GetEntity<SystemTypeChangeRequestLocal>())
                       .FirstOrDefault(x => x.SystemNo == _system.SystemNo && !string.IsNullOrEmpty(x.ClientRequestId));
            return result?.ClientRequestId;
        }

        protected override async Task PostSendActionAsync()
        {
            // Online sends leave local data untouched. Offline, the stored system's
            // UploadedImagesCount is incremented and saved, so the locally loaded list counts the
            // queued image.
            if (isOnline)
                return;

            var system = await StorageClient.FirstOrDefault<SystemInfoModel>(x => x.SiteNo == _system.SiteNo && x.SystemNo == _system.SystemNo);

            if (system != null)
            {
                system.UploadedImagesCount++;
                await StorageClient.Save(system).ConfigureAwait(false);
            }
        }

        protected override async void OnSendImage()
        {
            // The list is reloaded after sending, and the page then goes back on the main thread.
            await SendImagesAsync().ContinueWith(async t => await _refreshSystemsDelegate?.Invoke());
            await InvokeOnMainThreadAsync(BackAsync);
        }
    }
}
