/*
 * Shows a single free-text entry for a system type that is not in the list. Saving asks the user
 * to confirm, then sends a change request with an empty type id and the typed text as the
 * description. It then writes the text onto the shared system record, saves that record to local
 * storage and goes back with the EnterSystemType action title. SelectSystemTypeViewModel opens
 * this page with the job and system, and closes itself when it sees that title.
 */
namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    using System;
    using System.Threading.Tasks;
    using MelleMex.Builders.Interfaces;
    using MelleMex.CrossPlatformServices;
    using MelleMex.Helper;
    using MelleMex.Helpers;
    using MelleMex.Managers;
    using MelleMex.Models.Constants;
    using MelleMex.Models.Enums;
    using MelleMex.Models.SQL;
    using MelleMex.Models.UI;
    using MelleMex.Resources;
    using MelleMex.Services;
    using MelleMex.ViewModels.Base;

    #region

    #endregion

    internal class FreeEntrySystemTypeViewModel : SingleEditorViewModel, IInitializable
    {
        /// <summary>
        /// The same system record the select page holds; it is changed in place and saved after a
        /// request is sent.
        /// </summary>
        private readonly SystemInfoModel _system;
        private readonly ISystemTypeChangeRequestBuilder _systemTypeChangeRequestBuilder;
        private readonly IPostDataServiceClient _postDataService;

        public FreeEntrySystemTypeViewModel(
            TechJobUiModel techJob,
            SystemInfoModel system,
            ISystemTypeChangeRequestBuilder systemTypeChangeRequestBuilder)
            : base(techJob)
        {
            _system = system;
            _systemTypeChangeRequestBuilder = systemTypeChangeRequestBuilder;
            // Resolved from the container here rather than passed to the constructor.
            _postDataService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
        }

        public override string PageTitle => Texts.FreeEntrySystemTypePageTitle;

        /// <summary>
        /// Caps the typed text at 255 characters.
        /// </summary>
        public int TextMaxLength => 255;

        /// <summary>
        /// Nothing to load, since the job and system come in through the constructor.
        /// </summary>
        public Task InitializeAsync(params object[] args)
        {
            return Task.CompletedTask;
        }

        protected override async Task SaveAsync()
        {
            try
            {
                // With no job there is nothing to attach the request to, so no dialog is shown and
                // nothing is sent.
                if (techJob == null)
                {
                    return;
                }

                var confirmationMessage = SystemTypeUpdateHelper.GenerateConfirmationMessage(_system, Text, techJob.JobNo);
                if (!await PopupService.ShowDialog(
                        NotificationMessages.DefaultPopupTitle,
                        confirmationMessage,
                        Texts.ButtonYes,
                        Texts.ButtonNo))
                {
                    return;
                }

                // Busy is set only after the user confirms, so the dialog itself is never covered
                // by the busy state.
                InvokeOnMainThread(() => { IsBusy = true; });

                // Free text has no catalogue id, so the id argument is empty and the typed text
                // goes in as the description.
                var changeRequest = _systemTypeChangeRequestBuilder.Build(
                    techJob,
                    _system.SystemNo,
                    string.Empty,
                    Text,
                    empNo,
                    isOnline,
                    _system.EmployeeActionNo);
                // The request is posted before the local record changes, so a failed post leaves
                // the stored system untouched.
                await _postDataService.PostObjectTask(changeRequest,
                    PostObjectNotifyOption.Notification | PostObjectNotifyOption.Toast, false).ConfigureAwait(false);

                await UpdateSystem(Text).ConfigureAwait(false);

                // This title makes the select page's close action fire, so both pages close
                // together.
                InvokeOnMainThread(async () =>
                {
                    await BackAsync(ActionTitleConsts.EnterSystemType.Text);
                });

            }
            catch (Exception ex)
            {
                // Errors are reported, not rethrown, so the page stays open.
                ReportService.Report(ex);
            }
            finally
            {
                // Runs on every path, including an early return before busy was set, which is
                // harmless.
                InvokeOnMainThread(() => { IsBusy = false; });
            }
        }

        private async Task UpdateSystem(string systemId)
        {
            // The typed text is stored as the requested description, as in the change request that
            // was sent, and stands as the requested id, which marks the system type as updated.
            _system.NewSysTypeRequestedId = systemId;
            _system.NewSysTypeRequestedDesc = systemId;
            await StorageClient.Save(_system).ConfigureAwait(false);
        }
    }
}
