/*
 * Lets the user end a time-off appointment by choosing a punch-in date and time, and checks that
 * choice against the appointment's start before recording it. The constructor defaults the
 * punch-in to today at the current minute. Every change of date or time re-raises each derived
 * validation property. The end-time command passes the combined moment to the time record manager
 * and navigates back on success.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal class TimeInPunchViewModel : TimeCardBaseViewModel
    {
        private TimeRecordManager _timeRecordManager;
        private ICommand _endTimeCommand;
        /// <summary>
        /// The date part comes from the date picker and the time of day from the time picker.
        /// </summary>
        private DateTime PunchIn => PunchInDate + PunchInTime;
        /// <summary>
        /// The start of the time off, which the punch-in must follow.
        /// </summary>
        private DateTime _punchOutDate;

		public TimeInPunchViewModel(TimeOffAppointmentModel appointment)
        {
            _timeRecordManager = new TimeRecordManager();
            _appointment = appointment;
            // An appointment without a start time is treated as having started now.
            _punchOutDate = _appointment.TimeOffStart == default(DateTime) ? DateTime.Now : _appointment.TimeOffStart;

            PunchInDate = DateTime.Today;

            var now = DateTime.Now;
            var timeOfDay = now.TimeOfDay;
            // Seconds are dropped so the default matches the minute precision of the same-minute
            // check.
            PunchInTime = new TimeSpan(timeOfDay.Hours, timeOfDay.Minutes, 0);
            PunchOutReason = _appointment.TimeOffType;
            // The appointment's comments prefill the additional info text.
            AdditionalInfoText = _appointment?.Comments;
		}
        
		/// <summary>
		/// These read-only values show the appointment being ended.
		/// </summary>
		public string LastPunchOutReason => _appointment.TimeOffType;
        public string LastPunchOutDate => TimeHelper.FormatDateValue(_appointment.TimeOffStart);
        public string LastPunchOutTime => TimeHelper.FormatTodaysTime(_appointment.TimeOffStart);

		private DateTime _punchInDate;
        public DateTime PunchInDate
        {
            get => _punchInDate;
            set
            {
                // Skipping equal values avoids raising the derived properties for no change.
                if (DateTime.Equals(_punchInDate, value))
                    return;
                _punchInDate = value;
                // StatusMessage, IsValid and the same-minute check all depend on PunchIn, so each
                // is re-raised.
                NotifyPropertyChanged(nameof(PunchIn));
                NotifyPropertyChanged(nameof(StatusMessage));
                NotifyPropertyChanged(nameof(IsStatusMessageVisible));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(IsAppointmentStartedWithinTheSameMinute));
                NotifyPropertyChanged(nameof(PunchInDate));
            }
        }

        private TimeSpan _punchInTime;
        public TimeSpan PunchInTime
        {
            get => _punchInTime;
            set
            {
                if (TimeSpan.Equals(_punchInTime, value))
                    return;
                _punchInTime = value;
                // The same dependents as PunchInDate, because both parts form PunchIn.
                NotifyPropertyChanged(nameof(PunchIn));
                NotifyPropertyChanged(nameof(StatusMessage));
                NotifyPropertyChanged(nameof(IsStatusMessageVisible));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(IsAppointmentStartedWithinTheSameMinute));
                NotifyPropertyChanged(nameof(PunchInTime));
            }
        }

        public ICommand EndTimeCommand => _endTimeCommand ?? (_endTimeCommand = GetThrottledCommand(async () => { await EndTime(); }));
        
        public bool IsStatusMessageVisible => !string.IsNullOrWhiteSpace(StatusMessage);
        public string StatusMessage
        {
            get
            {
				// Checks run in priority order and only the first failing one is shown; e.g. a
				// punch-in two days after the start shows the maximum duration message.
				if (IsAppointmentStartedWithinTheSameMinute)
                    return Texts.TimeInPunchCannotChangeStatesTwiceWithinMinute;
                if (_punchOutDate > PunchIn)
                    return Texts.TimeInPunchPunchInTimeLessThanPunchOut;
                if (PunchIn > _punchOutDate.AddDays(1))
					return Texts.TimeInPunchDurationLongerThanMaxDuration;
				return string.Empty;
            }
        }

        /// <summary>
        /// The punch-in must fall strictly after the time-off start, strictly before one day later,
        /// and not within the same minute.
        /// </summary>
        public override bool IsValid => !IsAppointmentStartedWithinTheSameMinute && _punchOutDate < PunchIn && PunchIn < _punchOutDate.AddDays(1);
        /// <summary>
        /// Tells the base class that this screen records a punch-in, not a punch-out.
        /// </summary>
        protected override bool IsPunchOut => false;
        protected override Task Init()
        {
            // Nothing needs to load before this screen is shown.
            return Task.FromResult(0);
        }

        private bool IsAppointmentStartedWithinTheSameMinute => TimeRecordHelper.IsAppointmentStartedWithinTheSameMinute(PunchIn, _punchOutDate);

        private async Task EndTime()
        {
            IsBusy = true;
            // The appointment and the combined punch-in moment are handed to the manager, which
            // decides whether the record ends.
            var success = await _timeRecordManager.EndTimeRecordByTimeAsync(_appointment, PunchInDate + PunchInTime);
            IsBusy = false;

            // Navigation happens only on success; on failure the user stays on the screen to
            // adjust the time.
            if (success)
                await BackAsync();
        }
    }
}
