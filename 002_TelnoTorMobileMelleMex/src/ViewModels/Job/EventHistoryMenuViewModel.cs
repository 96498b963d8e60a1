/*
 * Lists the systems at a job's site and lets the user pick a history period before opening that
 * system's event history. The constructor fills the period labels from resource texts and starts
 * loading the systems without awaiting. Selecting a system converts the chosen label back to its
 * EventHistoryPeriods value, stores the system number on the shared job model and opens
 * EventHistoryItemsViewModel. That value's number becomes the hours argument. Refresh reloads the
 * systems. The busy indicator appears only on the first load, so later refreshes rely on
 * IsRefreshing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    class EventHistoryMenuViewModel : JobStateBaseViewModel
    {
        /// <summary>
        /// Set in finally after the first load attempt, even a failed one, so later loads skip
        /// IsBusy.
        /// </summary>
        bool isAlreadyLoaded = false;
        /// <summary>
        /// SelectedPeriod starts on the Previous90Days label, which is also one of the
        /// HistoryPeriods entries.
        /// </summary>
        private string gpv = ResourceTextHelper.GetResourceText(EventHistoryPeriods.Previous90Days);
        List<string> gpu;

        public List<string> HistoryPeriods
        {
            get => gpu;
            set
            {
                if (Equals(HistoryPeriods, value))
                {
                    return;
                }

                gpu = value;

                NotifyPropertyChanged();
            }
        }

        public string SelectedPeriod
        {
            get => gpv;
            set
            {
                // Ordinal comparison matches the exact comparison used when the label is mapped
                // back to an enum value.
                if (string.Equals(gpv, value, StringComparison.Ordinal))
                {
                    return;
                }

                gpv = value;

                NotifyPropertyChanged();
            }
        }

        List<SystemDetailUiModel> gpw;

        public List<SystemDetailUiModel> Systems
        {
            get => gpw;
            set
            {
                if (Equals(Systems, value))
                {
                    return;
                }

                gpw = value;

                NotifyPropertyChanged();
            }
        }

        public EventHistoryMenuViewModel(TechJobModel job)
        {
            techJob = job;
            HistoryPeriods = new List<string>
            {
                ResourceTextHelper.GetResourceText(EventHistoryPeriods.SinceLastTest),
                ResourceTextHelper.GetResourceText(EventHistoryPeriods.Last24Hrs),
                ResourceTextHelper.GetResourceText(EventHistoryPeriods.ForLast48Hrs),
                ResourceTextHelper.GetResourceText(EventHistoryPeriods.Previous90Days)
            };

            RefreshCommand = GetThrottledCommand(Refresh);
            GetSystemsAsync();
        }

        System.Windows.Input.ICommand gpx;
        public System.Windows.Input.ICommand RefreshCommand
        {
            get => gpx;
            private set
            {
                if (Equals(gpx, value)) return;

                gpx = value;

                NotifyPropertyChanged();
            }
        }

        System.Windows.Input.ICommand _selectSystemCommand;
        public System.Windows.Input.ICommand SelectSystemCommand
        {
            get
            {
                // Created lazily on first access and then reused.
                return _selectSystemCommand ?? (_selectSystemCommand = GetThrottledCommand(async (system) =>
                {
                    // Ignores any parameter that is not a SystemDetailUiModel.
                    if (!(system is SystemDetailUiModel sys))
                        return;

                    // Finds the enum member whose resource text equals the selected label. A null
                    // selection, or a label that matches no member, gives the enum's default
                    // value.
                    EventHistoryPeriods selectedPeriod = (EventHistoryPeriods)(SelectedPeriod == null ?
                        default :
                        Enum.GetValues(typeof(EventHistoryPeriods)).Cast<EventHistoryPeriods>()
                        .FirstOrDefault(v => ResourceTextHelper.GetResourceText(v) == SelectedPeriod));

                    // Writes to the job model shared with the next page, which reads systemNo to
                    // choose what history to load.
                    techJob.systemNo = sys.SystemNo;

                    // The enum's numeric value is passed as the hours count.
                    await ShowViewModelAsync<EventHistoryItemsViewModel>(techJob, (int)selectedPeriod);
                }));
            }
        }

        private async void Refresh()
        {
            IsRefreshing = true;
            await GetSystemsAsync();
            EssentialsService.InvokeOnMainThread<bool>(() => IsRefreshing = false);
        }

        async Task GetSystemsAsync()
        {
            // A non-positive site number skips loading and leaves Systems unchanged.
            if (techJob.SiteNo <= 0)
                return;

            try
            {
                if (!isAlreadyLoaded)
                {
                    IsBusy = true;
                }
                List<SystemDetailUiModel> systemList = await DependencyResolutionManager.Resolve<ISystemsServiceClient>().GetSystemsForSiteAsync(techJob.SiteNo).ConfigureAwait(false);
                Systems = systemList;

            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                // isAlreadyLoaded is set before IsBusy is cleared. Every call, failed or not,
                // therefore marks the first load as done.
                isAlreadyLoaded = true;
                IsBusy = false;
            }
        }

    }
}
