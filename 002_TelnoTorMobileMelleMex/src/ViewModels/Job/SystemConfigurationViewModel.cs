/*
 * Loads the job's system once, in the background: it fetches all systems of the job's site and
 * keeps the one whose number matches the job's. Four bound fields read through System, so
 * replacing System re-notifies each. The two editable fields write straight into the loaded model.
 * Saving posts each edited value as a separate property update for that system, then goes back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// Shows the configuration of the job's system, looked up among the site's systems; saving
    /// posts its telco lease line and service comment.
    /// </summary>
    internal class SystemConfigurationViewModel : JobStateBaseViewModel
    {
        private SystemDetailUiModel _system;

        public SystemDetailUiModel System
        {
            get => _system;
            set
            {
                if (Equals(_system, value))
                    return;

                _system = value;
                // The fields derived from System are notified first, and System itself last.
                NotifyPropertyChanged(nameof(AltId));
                NotifyPropertyChanged(nameof(Description));
                NotifyPropertyChanged(nameof(ServiceComment));
                NotifyPropertyChanged(nameof(TelcoLeaseLine));
                NotifyPropertyChanged(nameof(System));
            }
        }

        public string AltId => System?.AltId;

        public string Description => System?.Description;

        public string ServiceComment
        {
            get => System?.ServiceComment;
            set
            {
                // Edits made before the system has loaded are dropped, and the getter keeps
                // returning null.
                if (System == null || System.ServiceComment == value)
                    return;

                System.ServiceComment = value;
                NotifyPropertyChanged();
            }
        }

        public string TelcoLeaseLine
        {
            get => System?.TelcoLeaseLine;
            set
            {
                if (System == null || System.TelcoLeaseLine == value)
                    return;

                System.TelcoLeaseLine = value;
                NotifyPropertyChanged();
            }
        }

        public SystemConfigurationViewModel(TechJobModel job)
        {
            techJob = job;
            // Not awaited; the fields fill in once the service call returns.
            GetSystemAsync();
        }

        private ICommand _saveCommand;

        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = GetThrottledCommand(SaveAsync));

        /// <summary>
        /// Each field is posted as an update of the system's field, as the panel location is.
        /// </summary>
        private async Task SaveAsync()
        {
            // Nothing is posted until the system has loaded.
            if (System == null)
                return;

            try
            {
                IsBusy = true;
                var client = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
                // Two requests, lease line first. Each names its field by the enum value's
                // description and carries the value currently in the model.
                foreach (var (field, value) in new[] { (MasDbSystemFields.TelcoLeaseLine, TelcoLeaseLine), (MasDbSystemFields.ServiceComment, ServiceComment) })
                {
                    await client.PostObjectTask(new UpdatePropertyRequestLocal
                    {
                        JobNo = techJob.JobNo,
                        EntityId = System.SystemNo,
                        PropertyName = EnumHelper.GetDescription(field),
                        PropertyValue = value
                    }, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false).ConfigureAwait(false);
                }

                // Goes back only after both posts complete. If either throws, the error is
                // reported and the page stays open.
                await BackAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task GetSystemAsync()
        {
            // Without a valid site number nothing is requested.
            if (techJob.SiteNo <= 0)
                return;

            try
            {
                IsBusy = true;
                // After ConfigureAwait(false), System may be set off the main thread.
                var systems = await DependencyResolutionManager.Resolve<ISystemsServiceClient>().GetSystemsForSiteAsync(techJob.SiteNo).ConfigureAwait(false);
                // No match, or a null reply, leaves System null: the fields stay empty and saving
                // does nothing.
                System = systems?.FirstOrDefault(x => x.SystemNo == techJob.systemNo);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
