/*
 * Drives the screen that submits a pay period's time card, optionally filling the gap between
 * expected and worked minutes with paid time off. When client options allow PTO, the constructor
 * starts a background load of the employee's auto-fill flag, the period's worked minutes and the
 * accrual balance, then computes a PTO amount and writes it into the summary model. Toggling
 * auto-fill sends the new flag to the service and recomputes on success. Submitting asks for
 * confirmation, sends the period end and the PTO minutes, and navigates back when the service
 * reports success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal class TimeCardSubmitViewModel : TimeCardStateBaseViewModel
    {
        public PayPeriodRangeUiModel PeriodToSubmit { get; }
        private TimeCardSummaryUiModel _timeCardSummary;
        internal const string ActionTitle = "Submit Time Card";

		/// <summary>
		/// PtoToUse, UsePto and AvailablePtoLabel all read this summary, so replacing it re-raises
		/// each of them; changes made inside the same object are not caught by the Equals check and
		/// are announced by SetPtoHoursToUse instead.
		/// </summary>
		public TimeCardSummaryUiModel TimeCardSummary
        {
            get => _timeCardSummary;
            set
            {
                if (Equals(_timeCardSummary, value))
                    return;
                _timeCardSummary = value;
                NotifyPropertyChanged(nameof(PtoToUse));
                NotifyPropertyChanged(nameof(UsePto));
                NotifyPropertyChanged(nameof(AvailablePtoLabel));
				NotifyPropertyChanged(nameof(TimeCardSummary));
            }
        }

        /// <summary>
        /// Falls back to zero while no summary is set, which also makes UsePto false.
        /// </summary>
        public decimal PtoToUse => TimeCardSummary?.PtoToUseTotalMinutes ?? decimal.Zero;
		public bool UsePto => IsAutoFillPto && PtoToUse > decimal.Zero;

		private decimal availablePto;
		public decimal AvailablePto
		{
			get => availablePto;
			set
			{
				if (decimal.Equals(availablePto, value))
					return;
				availablePto = value;
				NotifyPropertyChanged(nameof(AvailablePtoLabel));
				NotifyPropertyChanged(nameof(AvailablePto));
			}
		}

		/// <summary>
		/// Shows the balance left after this submission, e.g. 1000 available minus 600 to use
		/// formats 400 minutes.
		/// </summary>
		public string AvailablePtoLabel => string.Format(Texts.TimeCardSubmitAvailablePTO, TimeHelper.FormatTime(AvailablePto - PtoToUse));

		private bool _isAutoFillPto;
        public bool IsAutoFillPto
        {
            get => _isAutoFillPto;
            set
            {
                if (_isAutoFillPto == value)
                    return;
                _isAutoFillPto = value;
                NotifyPropertyChanged(nameof(UsePto));
                NotifyPropertyChanged(nameof(IsAutoFillPto));

                // The new flag is sent to the server without being awaited; the PTO amount is
                // recomputed only if the server accepts it.
                if (IsAutoFillPtoAllowed)
                    UpdateAutoFillPtoAsync(_isAutoFillPto);
            }
        }

		public bool IsAutoFillPtoAllowed => Configuration.ClientOptions.AllowPto;

		public TimeCardSubmitViewModel(TimeCardSummaryUiModel timeCardSummary, PayPeriodRangeUiModel selectedPayPeriod)
        {
            TimeCardSummary = timeCardSummary;
            PeriodToSubmit = selectedPayPeriod;

			// Without PTO permission nothing is loaded, so PtoToUse keeps whatever the passed
			// summary already holds.
			if(IsAutoFillPtoAllowed)
				GetAutoFillPto();
		}

        private ICommand _submitCommand;

        /// <summary>
        /// Created once on first access and then reused.
        /// </summary>
        public ICommand SubmitCommand => _submitCommand ?? (_submitCommand = GetThrottledCommand(async () => { await SubmitTimeCard(); }));

        private async Task SubmitTimeCard()
        {
            var confirm = await PopupService.ShowDialog(Texts.TimeCardSubmitConfirmationTitle, Texts.TimeCardSubmitReviewedTimeCard, Texts.ButtonSubmit, Texts.ButtonCancel);
            if (confirm)
            {
                try
                {
                    IsBusy = true;
                    var timeCardService = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
                    // The service receives only the period end date and the PTO minutes.
                    var success = await timeCardService.SubmitTimeCardData(PeriodToSubmit.End, PtoToUse);
                    if (success)
                    {
						//Only blocks on the first pay perid submit
                        if(PeriodToSubmit.End.Date == App.Tech.PreviousPayPerid.Date && !App.Tech.PrevPayPeridSubmitted)
                        {
							// Marks the previous pay period as submitted and persists the updated
							// tech through App.SetTech.
							App.Tech.PrevPayPeridSubmitted = true;
							await App.SetTech(App.Tech);
                        }

						// The alert reports the PTO minutes that were submitted, formatted as
						// time.
						await PopupService.ShowAlert(string.Format(Texts.TimeCardSubmitSuccesfullySubmited, TimeHelper.FormatTime(PtoToUse)));
                        await BackAsync(ActionTitle);
                    }
                    else
                    {
                        await PopupService.ShowErrorAlert(Texts.TimeCardSubmitErrorSubmittingTimeCard);
                    }
                }
                catch (Exception e)
                {
                    // Failures are reported and the screen stays open; IsBusy is still cleared by
                    // the finally block.
                    ReportService.Report(e);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

		/// <summary>
		/// Called only from the IsAutoFillPto setter, after the local flag has already changed.
		/// </summary>
		private async Task UpdateAutoFillPtoAsync(bool autoFillPto)
		{
			try
			{
				IsBusy = true;
				var timeCardService = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
				var success = await timeCardService.UpdateAutoFillPTOFlag(autoFillPto);

				if (success)
					SetPtoHoursToUse();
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

		private async Task GetAutoFillPto()
		{
			try
			{
				IsBusy = true;
				var timeCardService = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();

				//Get the autoFill status
				_isAutoFillPto = await timeCardService.GetEmpAutoFillPTOFlag();
				// The backing field is set directly so that the server's own value is not sent
				// back to it through the setter.
				NotifyPropertyChanged(nameof(IsAutoFillPto));

				//Request additional time card data
				await Task.WhenAll(new List<Task>
				{
					GetTotalMinutesWorked(PeriodToSubmit.End),
					GetAccrualBalanceTotalMinutes()
				});
				
				// Runs only after worked minutes and the accrual balance are both loaded, because
				// the calculation needs both.
				SetPtoHoursToUse();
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

		private decimal _totalMinutesWorked;
		/// <summary>
		/// Stored only for GetPtoHoursToUse and not exposed to the view.
		/// </summary>
		private async Task GetTotalMinutesWorked(DateTime date)
		{
			_totalMinutesWorked = await DependencyResolutionManager.Resolve<ITimeCardServiceClient>().GetPayPeriodTotalMinutes(date);
		}

		private async Task GetAccrualBalanceTotalMinutes()
		{
			// Goes through the property setter so the label refreshes as soon as the balance
			// arrives.
			AvailablePto = await DependencyResolutionManager.Resolve<ITimeCardServiceClient>().GetAccrualBalanceTotalMinutes();
		}

		//Calculate the auto Pto
		//Formula => BusinessDays * 480 - _totalMinutesWorked
		private decimal GetPtoHoursToUse()
		{
			//IF AutoPtoFill is off
			if (!IsAutoFillPto)
				return decimal.Zero;

			//Calculate the current pto to use
			decimal temporaryPtoValue = (GetBusinessDays(PeriodToSubmit.Start, PeriodToSubmit.End) * 480) - _totalMinutesWorked;

			//If must submit Pto
			if (temporaryPtoValue > decimal.Zero)
			{
				//If AvailablePto is greater than 0 after pto deducted, then use the full amount of temporaryPtoValue
				if (AvailablePto - temporaryPtoValue > decimal.Zero)
					return temporaryPtoValue;
				//Else use the full value of pto
				return AvailablePto;
			}

			// A period already covered by worked minutes needs no PTO, e.g. 4800 expected and 5000
			// worked gives zero.
			return decimal.Zero;
		}

		//Calculate the number of business days, decrementing by one if the end is a Saturday and by one if the start is a Sunday
		// e.g. Mon-Sunday returns 5
		private static int GetBusinessDays(DateTime startD, DateTime endD)
		{
			// Each full week contributes five days and the weekday difference corrects partial
			// weeks; e.g. Monday to Friday of one week gives 1 + (4*5 - (1-5)*2)/7 = 1 + 28/7 = 5.
			double calcBusinessDays =
				1 + ((endD - startD).TotalDays * 5 -
					 ((int)startD.DayOfWeek - (int)endD.DayOfWeek) * 2) / 7;

			if (endD.DayOfWeek == DayOfWeek.Saturday) calcBusinessDays--;
			if (startD.DayOfWeek == DayOfWeek.Sunday) calcBusinessDays--;

			// Casting truncates any fractional result, such as one caused by a time of day on
			// either date.
			return (int)calcBusinessDays;
		}

		private void SetPtoHoursToUse()
		{
			if (TimeCardSummary == null)
				return;

			// GetPtoHoursToUse caps the amount at the available balance, e.g. 10 business days *
			// 480 = 4800 minus 4200 worked needs 600, but only 300 available yields 300.
			TimeCardSummary.PtoToUseTotalMinutes = GetPtoHoursToUse();
			// The summary is changed in place, so its dependents are raised explicitly here.
			NotifyPropertyChanged(nameof(TimeCardSummary));
			NotifyPropertyChanged(nameof(PtoToUse));
			NotifyPropertyChanged(nameof(UsePto));
			NotifyPropertyChanged(nameof(AvailablePtoLabel));
		}
	}
}
