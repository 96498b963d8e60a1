/*
 * Shows the systems on the job's site and opens the zone template list for the one chosen. The
 * constructor starts loading the site's systems from the systems service client without awaiting.
 * The load is skipped when SiteNo is not positive. Choosing a system writes its number onto the
 * shared job object before navigating with that job.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Systems
{
    class ZoneMenuViewModel : JobStateBaseViewModel
    {
        private List<SystemDetailUiModel> _systems;
        public List<SystemDetailUiModel> Systems
        {
            get => _systems;
            set
            {
                if (Equals(Systems, value))
                    return;

                _systems = value;
                NotifyPropertyChanged(nameof(Systems));
            }
        }

        public ZoneMenuViewModel(TechJobModel job)
        {
            techJob = job;
            GetSystemsAsync();
        }

        private ICommand _selectSystemCommand;
        public ICommand SelectSystemCommand =>
            _selectSystemCommand ?? (_selectSystemCommand = GetThrottledCommand(async system =>
             {
                 if (!(system is SystemDetailUiModel systemModel))
                     return;

                 // This mutates the job instance passed in, so the next page, and anything else
                 // holding it, sees the chosen system number.
                 techJob.systemNo = systemModel.SystemNo;
                 await ShowViewModelAsync<ZoneTemplateListViewModel>(techJob);
             }));

        private async Task GetSystemsAsync()
        {
            // Without a positive site number, Systems stays null and IsBusy is never set.
            if (techJob.SiteNo <= 0)
                return;

            try
            {
                IsBusy = true;
                List<SystemDetailUiModel> systems = await DependencyResolutionManager.Resolve<ISystemsServiceClient>().GetSystemsForSiteAsync(techJob.SiteNo).ConfigureAwait(false);
                Systems = systems;
            }
            catch (Exception ex)
            {
                // Failures are reported and swallowed, leaving Systems as it was.
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
