/*
 * Adds display logic to a time-off appointment: it maps the stored state to a display state,
 * decides which icons and labels show, and supplies sort keys. Time text, icons, colors and
 * ordering are left to AppointmentHelper. IsShowingScheduledTime is the one stored toggle, and
 * changing it re-announces Period so the shown time range switches.
 */
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Helpers;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Models.UI
{
    public class TimeOffAppointmentUiModel : TimeOffAppointmentModel, ITechJob, INotifyPropertyChanged
    {
        private bool _isShowingScheduledTime;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsShowingScheduledTime
        {
            get
            {
                return _isShowingScheduledTime;
            }

            set
            {
                if (_isShowingScheduledTime == value) return;

                _isShowingScheduledTime = value;
                OnPropertyChanged(nameof(Period));
                OnPropertyChanged(nameof(IsShowingScheduledTime));
            }
        }

        public string PopUpPeriod => AppointmentHelper.GetTimePeriodOfActiveAppointment(this);

        public string Period => AppointmentHelper.GetTimePeriodOfAppointment(this, IsShowingScheduledTime);

        public bool CanBeStartedStopped => !ReadOnly
            && AppointmentHelper.IsValidTpType(TimeOffType)
            && (AppointmentState == ETimeOffAppointmentState.InProgress || AppointmentState == ETimeOffAppointmentState.Standby);

        public string IconName => AppointmentHelper.ResolveIcon(TimeOffType);

        public Color StateColor => AppointmentHelper.GetStateColor(AppointmentState);

        /// <summary>
        /// A read-only appointment always shows as System, whatever its stored TimeOffState;
        /// otherwise the stored integer is cast straight to the state enum.
        /// </summary>
        public ETimeOffAppointmentState AppointmentState => ReadOnly
            ? ETimeOffAppointmentState.System
            : (ETimeOffAppointmentState)TimeOffState;

        public bool IsFinishedIconVisible => AppointmentState == ETimeOffAppointmentState.Completed
            && !IsSkippedShown;

        /// <summary>
        /// Besides the Skipped state, a read-only entry whose start and end both fall at midnight
        /// is also treated as skipped.
        /// </summary>
        public bool IsSkippedShown => AppointmentState == ETimeOffAppointmentState.Skipped
                                        || (ReadOnly && (TimeOffStart.TimeOfDay == TimeSpan.Zero)
                                           && (TimeOffEnd.TimeOfDay == TimeSpan.Zero));

        public bool IsReadOnlyShown => AppointmentState == ETimeOffAppointmentState.System
                                       && (TimeOffStart.TimeOfDay != TimeSpan.Zero)
                                        && (TimeOffEnd.TimeOfDay != TimeSpan.Zero);

        public bool IsPhoneCellVisible => !(string.IsNullOrEmpty(ScheduledByPhone));

        /// <summary>
        /// Skipped entries get the fixed rank 3; every other entry is ranked by AppointmentHelper.
        /// </summary>
        public int Order => IsSkippedShown ? 3 : AppointmentHelper.GetAppointmentOrdeByStatus(this);

        public DateTime ScheduledDateOrder
        {
            get
            {
                // Checks the raw TimeOffState, not AppointmentState, so a read-only skipped record
                // still qualifies. Example: a skipped entry starting at 14:30 with
                // ScheduledTimeStart 08:00 sorts at 08:00 that day; with no scheduled start it
                // sorts at midnight.
                return TimeOffState == (int)ETimeOffAppointmentState.Skipped ?
                     TimeOffStart.Date.Add(ScheduledTimeStart ?? TimeSpan.Zero) : TimeOffStart;
            }

            set
            {
                // Nothing is stored; the setter only raises a notification when the given value
                // differs from the computed one.
                if (DateTime.Equals(ScheduledDateOrder, value)) return;

                OnPropertyChanged(nameof(ScheduledDateOrder));
            }
        }

        /// <summary>
        /// Plain difference of end and start, negative when the end comes before the start.
        /// </summary>
        public TimeSpan TotalHours => TimeOffEnd - TimeOffStart;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
