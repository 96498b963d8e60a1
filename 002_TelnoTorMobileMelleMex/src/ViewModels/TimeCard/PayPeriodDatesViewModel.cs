/*
 * Loads the pay periods from the time-card data service, newest first, lets the user filter them
 * by text, and passes the chosen period back to the previous page. The constructor starts the load
 * without awaiting it. The loaded sequence is stored both as the displayed list and as an
 * unfiltered original, which search filters and clear-search restores. Selecting a period
 * navigates back with it under ActionTitle.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal class PayPeriodDatesViewModel : TimeCardStateBaseViewModel
    {
        private IEnumerable<PayPeriodRangeUiModel> payPeriodDates;
        /// <summary>
        /// The unfiltered source that search queries run against and that clear-search restores.
        /// </summary>
        private IEnumerable<PayPeriodRangeUiModel> payPeriodDatesOriginal;

        public IEnumerable<PayPeriodRangeUiModel> PayPeriodDates
        {
            get
            {
                return payPeriodDates;
            }

            set
            {
                if (Equals(PayPeriodDates, value))
                {
                    return;
                }

                payPeriodDates = value;

                NotifyPropertyChanged(nameof(PayPeriodDates));
            }
        }

        private IEnumerable<PayPeriodRangeUiModel> PayPeriodDatesOriginal
        {
            get
            {
                return payPeriodDatesOriginal;
            }

            set
            {
                if (Equals(PayPeriodDatesOriginal, value))
                {
                    return;
                }

                payPeriodDatesOriginal = value;
                NotifyPropertyChanged(nameof(SearchCommand));
                NotifyPropertyChanged(nameof(ClearSearchQueryCommand));
                NotifyPropertyChanged(nameof(PayPeriodDatesOriginal));
            }
        }

        /// <summary>
        /// The action name under which the selected period is passed back through Back.
        /// </summary>
        internal const string ActionTitle = "Pay Period Dates";

        private PayPeriodRangeUiModel _selectedPeriod;
        public PayPeriodRangeUiModel SelectedPeriod
        {
            get
            {
                return _selectedPeriod;
            }

            set
            {
                if (Equals(_selectedPeriod, value))
                {
                    return;
                }

                // The field is reset to null rather than set to the choice, so no selection
                // lingers and picking the same period again still counts as a change.
                _selectedPeriod = null;

                NotifyPropertyChanged(nameof(SelectedPeriod));
                Back(ActionTitle, value);
            }
        }

        public PayPeriodDatesViewModel()
        {
            // The load is not awaited; GetDatesAsync catches and reports its own errors.
            GetDatesAsync();
        }

        private ICommand _searchCommand;
        /// <summary>
        /// The command is created on the first get and cached in the field after that.
        /// </summary>
        public ICommand SearchCommand => _searchCommand ??
                                         (_searchCommand = GetThrottledCommand(obj =>
                                         {
                                             var query = obj as string;
                                             // A non-string or null parameter, or a search before
                                             // loading finishes, leaves the list unchanged.
                                             // Matching ignores case, so "MAR" matches a range
                                             // containing "mar". The Where is lazy and is
                                             // evaluated when the view enumerates it.
                                             if (query != null && PayPeriodDatesOriginal != null)
                                             {
                                                 PayPeriodDates =
                                                     PayPeriodDatesOriginal.Where(x =>
                                                         x.PeriodRange.ToLower().Contains(query.ToLower()));
                                             }
                                         }));

        private ICommand _clearSearchQueryCommand;
        public ICommand ClearSearchQueryCommand => _clearSearchQueryCommand ??
                                                   (_clearSearchQueryCommand = GetThrottledCommand(() =>
                                                   {
                                                       PayPeriodDates = PayPeriodDatesOriginal;
                                                   }));

        private async Task GetDatesAsync()
        {
            try
            {
                IsBusy = true;
                var periods = await DependencyResolutionManager.Resolve<ITimeCardDataServiceClient>().GetPayPeriodsAsync();
                // A null result from the service stays null. The ordering is lazy and is re-run on
                // each enumeration.
                var periodDates = periods?.OrderByDescending(x => x.Start);
                // Both properties get the same sequence, so clearing a search shows exactly the
                // loaded list.
                PayPeriodDates = PayPeriodDatesOriginal = periodDates;
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
