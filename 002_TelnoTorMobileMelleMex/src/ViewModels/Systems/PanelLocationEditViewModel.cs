/*
 * Edits the panel location of a system and saves it both remotely and locally. One constructor
 * takes the system and CS numbers from the job; the other takes them from a SystemInfoModel, which
 * then also becomes the record saved locally. SaveAsync, when a positive system number exists,
 * posts a property-update request, saves the system record, saves the job record if its CS number
 * matches the system's, and navigates back. Busy state and navigation are routed through
 * InvokeOnMainThread because the awaits use ConfigureAwait(false), so later code may run off the
 * UI thread.
 */
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Systems
{
    class PanelLocationEditViewModel : SingleEditorViewModel
    {
        /// <summary>
        /// Null when the job-only constructor is used, which makes SaveSystemPanelLocationAsync do
        /// nothing.
        /// </summary>
        readonly SystemInfoModel _system;
        private readonly int _systemNo;
        private readonly string _systemCsNo;

        public override string PageTitle => ActionTitleConsts.EditPanelLocation.Text;

        public PanelLocationEditViewModel(TechJobModel job, string text) : base(job,text)
        {
            _systemNo = techJob?.systemNo ?? 0;
            _systemCsNo = techJob?.csno ?? string.Empty;
        }

        public PanelLocationEditViewModel(TechJobModel job, SystemInfoModel system,  string text) : base(job, text)
        {
            _system = system;
            _systemNo = system?.SystemNo ?? 0;
            _systemCsNo = system?.CsNo ?? string.Empty;
        }

        protected override async Task SaveAsync()
        {
            try
            {
                // A system number of 0, as when neither job nor system was given, saves nothing
                // and stays on the page; the finally block still clears IsBusy.
                if (_systemNo > 0)
                {
                    InvokeOnMainThread(() => { IsBusy = true; });
                    // Identifies the change by entity (the system number) and field name, taken
                    // from the description of the panel location enum value.
                    var updateProperty = new UpdatePropertyRequestLocal()
                    {
                        JobNo = techJob?.JobNo ?? 0,
                        EntityId = _systemNo,
                        PropertyValue = Text,
                        PropertyName = EnumHelper.GetDescription(MasDbSystemFields.PanelLocation)
                    };


                    var res = await DependencyResolutionManager.Resolve<IPostDataServiceClient>()
                        .PostObjectTask(updateProperty, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false).ConfigureAwait(false);

                    // Runs only after the post returns; an exception from the post skips both
                    // local saves and the navigation.
                    await SaveSystemPanelLocationAsync(Text).ConfigureAwait(false);

                    await SaveJobPanelLocationAsync(Text).ConfigureAwait(false);


                    // Navigation is sent to the main thread because this point may be reached on a
                    // background thread.
                    InvokeOnMainThread(async () =>
                    {
                        await BackAsync(ActionTitleConsts.EnterSystemType.Text);
                    });

                }
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                InvokeOnMainThread(() => { IsBusy = false; });
            }
        }

        async Task SaveJobPanelLocationAsync(string panelLocation)
        {
            // Example: job csno "123" and system CS number "123" updates the job; a blank value on
            // either side, or any mismatch, leaves the job unchanged.
            if (techJob == null ||
                 string.IsNullOrWhiteSpace(techJob.csno) ||
                 string.IsNullOrWhiteSpace(_systemCsNo) ||
                 techJob.csno != _systemCsNo) return;
            techJob.panelLocation = panelLocation;
            await StorageClient.Save(techJob).ConfigureAwait(false);
        }


        async Task SaveSystemPanelLocationAsync(string panelLocation)
        {
            // Only the SystemInfoModel constructor supplies a record to update.
            if (_system == null) return;
            _system.PanelLocation = panelLocation;
            await StorageClient.Save(_system).ConfigureAwait(false);
        }

    }


}
