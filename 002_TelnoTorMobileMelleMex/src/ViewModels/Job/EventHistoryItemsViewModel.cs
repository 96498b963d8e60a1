/*
 * Shows the event history for the system number stored on the job, covering the number of hours
 * given at construction, with the newest events first. The constructor starts the first load
 * without awaiting it. RefreshCommand repeats the load with the same hours and toggles
 * IsRefreshing around it. A missing or non-positive system number shows an error alert instead of
 * calling the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    class EventHistoryItemsViewModel : JobStateBaseViewModel
    {
        /// <summary>
        /// Hours window kept so that Refresh reloads the same period as the first load.
        /// </summary>
        private int _hours;
        IEnumerable<EventHistoryItemUiModel> gpf;

        public IEnumerable<EventHistoryItemUiModel> HistoryItems
        {
            get => gpf;
            set
            {
                if (Equals(HistoryItems, value))
                {
                    return;
                }

                gpf = value;

                NotifyPropertyChanged();
            }
        }

        System.Windows.Input.ICommand gpg;
        public ICommand RefreshCommand
        {
            get => gpg;
            private set
            {
                if (Equals(gpg, value)) return;

                gpg = value;

                NotifyPropertyChanged();
            }
        }

        public EventHistoryItemsViewModel(TechJobModel job, int hours)
        {
            techJob = job;
            _hours = hours;

            // Not awaited, so the constructor returns before the history arrives.
            LoadHistoryAsync(hours);
            RefreshCommand = GetThrottledCommand(Refresh);
        }

        public async void Refresh()
        {
            IsRefreshing = true;
            // After ConfigureAwait(false) the code may continue off the UI thread, so IsRefreshing
            // is reset through the main-thread invoker.
            await LoadHistoryAsync(_hours).ConfigureAwait(false);
            EssentialsService.InvokeOnMainThread<bool>(() => IsRefreshing = false);
        }

        async Task LoadHistoryAsync(int hours)
        {
            // The check runs before IsBusy is set, so an invalid system number never shows the
            // busy state.
            if(!techJob.systemNo.HasValue || techJob.systemNo.Value <= 0)
            {
                await PopupService.ShowErrorAlert(Texts.EventHistoryInvalidSystemNo);
                return;
            }

            try
            {
                IsBusy = true;
                var list = await DependencyResolutionManager.Resolve<IEventHistoryServiceClient>()
                    .GetEventHistory(techJob.systemNo.Value, hours).ConfigureAwait(false);

                // OrderByDescending is deferred. The sort runs each time HistoryItems is
                // enumerated, not at assignment.
                HistoryItems = list.OrderByDescending(x => x.EventDateTime);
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
