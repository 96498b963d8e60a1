/*
 * Shows one pay period's time card: totals, per-day entries, non-productive hours and whether the
 * card was already submitted. The constructor finds the pay period that contains the given date
 * and, without awaiting, loads its data through GetTimeCardDataAsync, which fetches all four parts
 * at once by the period's end date. The submit, pay period and other-hours commands open modal
 * pages. GetOnClosePageAction matches their names to reload data when a new period is picked, or
 * to go back after submitting.
 */
using AutoMapper;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal class TimeCardDetailViewModel : TimeCardStateBaseViewModel
    {
        private TimeCardSummaryUiModel timeCardSummary = new TimeCardSummaryUiModel();
        private List<NonProdHours> _nonProdHours;
        private List<TimeCardDayModel> timeCardDays;
        private bool _timeCardIsSubmitted;
        private PayPeriodRangeUiModel selectedPayPeriod;

        private ICommand _submitTcCommand;
        private ICommand _showPayPeriodsCommand;
        private ICommand _showOtherHoursDetailsCommand;
        private ICommand _showTimeCardDayDetailCommand;

        /// <summary>
        /// True only on the final day of the current pay period: the selected period must end today
        /// and match App.Tech.CurrentPayPerid.
        /// </summary>
        private bool _isLastDayOfCurrentPayPeriod =>
            App.Tech.CurrentPayPerid.Date == SelectedPayPeriod.End.Date && SelectedPayPeriod.End.Date == DateTime.Today.Date;

        /// <summary>
        /// True when the selected period is the previous one and App.Tech reports it as not
        /// submitted.
        /// </summary>
        private bool _isNotSubmittedPrevPayPeriod =>
            !App.Tech.PrevPayPeridSubmitted &&
            SelectedPayPeriod.End.Date == App.Tech?.PreviousPayPerid.Date;

        /// <summary>
        /// Compares by date only, and both the start day and the end day count as inside the range.
        /// </summary>
        private bool _isInCurrentPayPeriodRange =>
            SelectedPayPeriod.Start.Date <= DateTime.Today.Date && SelectedPayPeriod.End.Date >= DateTime.Today.Date;

        public TimeCardSummaryUiModel TimeCardSummary
        {
            get => timeCardSummary;
            set
            {
                if (Equals(timeCardSummary, value))
                {
                    return;
                }

                timeCardSummary = value;
                NotifyPropertyChanged();
            }
        }

        public List<TimeCardDayModel> TimeCardDays
        {
            get => timeCardDays;
            set
            {
                if (Equals(TimeCardDays, value))
                {
                    return;
                }

                timeCardDays = value;
                NotifyPropertyChanged(nameof(NoTimeCardDates));
                NotifyPropertyChanged();
            }
        }

        protected bool TimeCardIsSubmitted
        {
            get => _timeCardIsSubmitted;
            set
            {
                if (_timeCardIsSubmitted == value)
                {
                    return;
                }

                _timeCardIsSubmitted = value;
                NotifyPropertyChanged(nameof(SubmitTcIsVisible));
                NotifyPropertyChanged(nameof(ShowSubmitTcReminder));
                NotifyPropertyChanged(nameof(SubmitTcIsEnabled));
                NotifyPropertyChanged();
            }
        }

        protected PayPeriodRangeUiModel SelectedPayPeriod
        {
            get => selectedPayPeriod;
            set
            {
                if (Equals(selectedPayPeriod, value))
                {
                    return;
                }

                selectedPayPeriod = value;
                NotifyPropertyChanged(nameof(_isLastDayOfCurrentPayPeriod));
                NotifyPropertyChanged(nameof(SubmitTcIsVisible));
                NotifyPropertyChanged(nameof(ShowSubmitTcReminder));
                NotifyPropertyChanged(nameof(_isNotSubmittedPrevPayPeriod));
                NotifyPropertyChanged(nameof(_isInCurrentPayPeriodRange));
                NotifyPropertyChanged(nameof(PayPeriodTitle));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Null days read as false and an empty list as true, so the empty state shows only after a
        /// load has returned nothing.
        /// </summary>
        public bool NoTimeCardDates => !(TimeCardDays?.Any() ?? true);

        /// <summary>
        /// Shows the current-period text while today lies in the selected period, and otherwise
        /// that period's own range text.
        /// </summary>
        public string PayPeriodTitle => SelectedPayPeriod != null
            ? (_isInCurrentPayPeriodRange ? Texts.TimeCardDetailsCurrentPayPeriod : SelectedPayPeriod.PeriodRange)
            : Texts.TimeCardDetailsPayPeriodNotFound;

        /// <summary>
        /// Visible when the card is not submitted and either today ends the current period or the
        /// previous period is still unsubmitted; the reminder below covers only the first case.
        /// </summary>
        public bool SubmitTcIsVisible => SelectedPayPeriod != null && !TimeCardIsSubmitted && (_isLastDayOfCurrentPayPeriod || _isNotSubmittedPrevPayPeriod);

        public bool ShowSubmitTcReminder => SelectedPayPeriod != null && (_isLastDayOfCurrentPayPeriod && !TimeCardIsSubmitted);

        /// <summary>
        /// Because IsBusy is part of this value, GetTimeCardDataAsync raises it again after
        /// clearing IsBusy.
        /// </summary>
        public bool SubmitTcIsEnabled => !IsBusy && !TimeCardIsSubmitted;

        public override bool IsBusy => base.IsBusy;

        public TimeCardDetailViewModel(DateTime date)
        {
            // The returned task is not awaited, so construction finishes before the period and its
            // data are loaded.
            InitPayPeriodByEndDate(date);
        }

        /// <summary>
        /// Commands are created on first use and cached in their backing fields.
        /// </summary>
        public ICommand SubmitTcCommand => _submitTcCommand ?? (_submitTcCommand = GetThrottledCommand(async () =>
        {
            // A period with no start date gets the day after the previous pay period ended.
            if (SelectedPayPeriod.Start == DateTime.MinValue)
            {
                SelectedPayPeriod.Start = App.Tech.PreviousPayPerid.AddDays(1);
            }

            // The submit page receives a mapped copy of the summary plus the period; its close
            // action returns to the previous page.
            await ShowModalNavViewModelAsync<TimeCardSubmitViewModel>(GetOnClosePageAction("Submit Time Card", techJob),
                Mapper.Map<TimeCardSummaryUiModel>(TimeCardSummary), SelectedPayPeriod);
        }));

        public ICommand PayPeriodCommand => _showPayPeriodsCommand ?? (_showPayPeriodsCommand = GetThrottledCommand(async () =>
        {
            // When the picker closes, a period it passes back reloads this page.
            await ShowModalNavViewModelAsync<PayPeriodDatesViewModel>(GetOnClosePageAction("Pay Period Dates", techJob));
        }));

        public ICommand ShowOtherHoursDetailsCommand => _showOtherHoursDetailsCommand ?? (_showOtherHoursDetailsCommand = GetThrottledCommand(async () =>
        {
            await ShowNonClosableModalNavViewModelAsync<TimeCardDetailOtherHoursViewModel>(null, techJob, _nonProdHours);
        }));

        public ICommand ShowTimeCardDayDetailCommand => _showTimeCardDayDetailCommand ?? (_showTimeCardDayDetailCommand = this.CreateShowVmParamCommand<TimeCardDayDetailViewModel, TimeCardDayModel>());

        public async Task GetTimeCardDataAsync(PayPeriodRangeUiModel payPeriod)
        {
            try
            {
                IsBusy = true;
                SelectedPayPeriod = payPeriod;
                // The four loads run concurrently, and each one sets its own property. If any of
                // them throws, awaiting WhenAll rethrows the first exception after all four
                // finish, and the catch below reports it, while the loads that succeeded keep
                // their values.
                await Task.WhenAll(new List<Task>
                {
                    GetPayPeriodTotals(SelectedPayPeriod.End),
                    GetNonProdHours(SelectedPayPeriod.End),
                    GetTimeCardSubmitted(SelectedPayPeriod.End),
                    GetThisTimeCardData(SelectedPayPeriod.End)
                });
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
                NotifyPropertyChanged(nameof(SubmitTcIsEnabled));
            }
        }

        private async Task GetPayPeriodTotals(DateTime date)
        {
            // The await resumes on the calling context, so the property is set, and its change is
            // raised, on the UI thread.
            var ret = await DependencyResolutionManager.Resolve<ITimeCardServiceClient>()
                .GetPayPeriodTotals(date);
            TimeCardSummary = ret;
        }

        private async Task GetThisTimeCardData(DateTime date)
        {
            var ret = await DependencyResolutionManager.Resolve<ITimeCardServiceClient>()
                .GetTimeCardDataForEmployee(date);
            TimeCardDays = ret;
        }

        private async Task GetTimeCardSubmitted(DateTime date)
        {
            TimeCardIsSubmitted = await DependencyResolutionManager
                .Resolve<ITimeCardServiceClient>()
                .TimecardAlreadySubmitted(date);
        }

        private async Task GetNonProdHours(DateTime date)
        {
            _nonProdHours = await DependencyResolutionManager.Resolve<ITimeCardServiceClient>().GetOtherTimeCardDetails(date);
        }

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            // These names must match the strings the commands pass; any other name falls back to
            // the base class action.
            switch (actionName)
            {
                case "Pay Period Dates":
                    return async args =>
                    {
                        // A close with no arguments, or with a different first argument, keeps the
                        // current data.
                        if (args?.FirstOrDefault() is PayPeriodRangeUiModel payPeriod)
                        {
                            await GetTimeCardDataAsync(payPeriod);
                        }
                    };

                case "Submit Time Card":
                    return args =>
                    {
                        Back();
                    };

                default:
                    return base.GetOnClosePageAction(actionName, job);
            }
        }

        private async Task InitPayPeriodByEndDate(DateTime date)
        {
            // Picks the first period whose days include the date. A null list or no match leaves
            // no period selected, so PayPeriodTitle shows the not-found text.
            var payPeriod = (await DependencyResolutionManager.Resolve<ITimeCardDataServiceClient>().GetPayPeriodsAsync())
                ?.FirstOrDefault(p => p.Start.Date <= date.Date && p.End.Date >= date.Date);
            if (payPeriod != null)
            {
                await GetTimeCardDataAsync(payPeriod);
            }
        }
    }
}
