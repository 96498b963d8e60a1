/*
 * Holds one editable home-arrival entry for a time card screen: its date, time of day, decline
 * flag and an optional personal stop with a duration. The constructor fills these from an existing
 * HomeArrivalTime, or from defaults when given null. Each setter ignores a value equal to the
 * current one, then raises PropertyChanged for itself and for derived properties such as IsEdited
 * and CanBeSaved. PersonalStop and AddStop also raise CanBeSavedChanged, but only when the save
 * state flips. Equality compares the editable fields, and IsEdited uses it against a freshly built
 * copy of the initial entry.
 */
using System;
using System.ComponentModel;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    class HomeArrivalTimeUiModel : IEquatable<HomeArrivalTimeUiModel>, INotifyPropertyChanged
    {
        public event EventHandler CanBeSavedChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Kept so that IsEdited can rebuild the starting state; null marks a new entry.
        /// </summary>
        readonly HomeArrivalTime _initialArrivalTime;
        /// <summary>
        /// Read once when the model is created, so it is a fixed value.
        /// </summary>
        readonly TimeSpan _defaultHomeArrival = DateTime.Now.TimeOfDay;
        DateTime _arrivalDate;
        TimeSpan _arrivalTime;
        bool _isDeclined;
        /// <summary>
        /// Set only when the model is built from an existing entry. For a new entry it stays null,
        /// so that entry counts as edited as soon as AddStop is given any value.
        /// </summary>
        bool? _initialAddStop;
        bool? _addStop;
        int _personalStop;

        public HomeArrivalTimeUiModel(HomeArrivalTime selectedArrivalTime)
        {
            // Always today, even for an existing entry, because only the time of day is taken from
            // it below. The copy that IsEdited rebuilds also starts on today, so a changed date
            // still shows as an edit.
            ArrivalDate = DateTime.Today;
            _initialArrivalTime = selectedArrivalTime;

            if (selectedArrivalTime != null)
            {
                ArrivalTime = selectedArrivalTime.ArrivalTime.TimeOfDay;
                PersonalStop = selectedArrivalTime.PersonalStopDuration;
                // A stored duration of 15 gives AddStop true, and a duration of 0 gives false.
                AddStop = PersonalStop > 0;
                _initialAddStop = AddStop;
                OldTime = ArrivalTime;
                IsDeclined = !selectedArrivalTime.IsActive;
            }
            else
            {
                // AddStop is left null here, so CanBeSaved stays false until the user picks yes or
                // no.
                ArrivalTime = _defaultHomeArrival;
                PersonalStop = 0;
            }
        }

        /// <summary>
        /// A new entry counts as edited when its time, date or stop choice differs from the defaults. An
        /// existing entry is rebuilt from its initial data and compared field by field through Equals.
        /// </summary>
        public bool IsEdited => _initialArrivalTime == null
            ? (ArrivalTime != _defaultHomeArrival || AddStop != _initialAddStop || ArrivalDate != DateTime.Today)
            : this != new HomeArrivalTimeUiModel(_initialArrivalTime);

        public int PersonalStop
        {
            get => _personalStop;
            set
            {
                if (_personalStop == value)
                {
                    return;
                }

                // Taken before the change so that CanBeSavedChanged fires only on a real
                // transition, for example from true with 0 to true with 10.
                var before = CanBeSaved;
                _personalStop = value;

                OnPropertyChanged(nameof(IsEdited));
                OnPropertyChanged(nameof(PersonalStopString));
                OnPropertyChanged(nameof(CanBeSaved));
                OnPropertyChanged(nameof(PersonalStop));

                if (before != CanBeSaved)
                {
                    CanBeSavedChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        public string PersonalStopString
        {
            // A value of zero or less is shown as null, so the input field looks empty.
            get => PersonalStop > 0 ? PersonalStop.ToString() : null;
            set
            {
                if (string.Equals(PersonalStopString, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Text that does not parse, including empty text, sets the duration to 0. Negative
                // numbers parse, and CanBeSaved treats them as no stop.
                if (int.TryParse(value, out int personalStop))
                {
                    PersonalStop = personalStop;
                }
                else
                {
                    PersonalStop = 0;
                }

                // Raised here as well for input such as "05" when the value is already 5. That
                // text parses to the unchanged 5, so the PersonalStop setter returns early, and
                // this event makes the view re-read and show "5".
                OnPropertyChanged(nameof(PersonalStopString));
            }
        }

        public DateTime ArrivalDate
        {
            get => _arrivalDate;
            set
            {
                if (DateTime.Equals(_arrivalDate, value))
                {
                    return;
                }

                _arrivalDate = value;
                OnPropertyChanged(nameof(IsEdited));
                OnPropertyChanged(nameof(ArrivalDate));
            }
        }

        public TimeSpan ArrivalTime
        {
            get => _arrivalTime;
            set
            {
                if (TimeSpan.Equals(_arrivalTime, value))
                {
                    return;
                }

                _arrivalTime = value;
                OnPropertyChanged(nameof(IsEdited));
                OnPropertyChanged(nameof(ArrivalTime));
            }
        }

        public TimeSpan? OldTime { get; }

        public bool IsDeclined
        {
            get => _isDeclined;
            set
            {
                if (_isDeclined == value)
                {
                    return;
                }

                _isDeclined = value;
                OnPropertyChanged(nameof(IsEdited));
                OnPropertyChanged(nameof(IsDeclined));
            }
        }

        public bool? AddStop
        {
            get => _addStop;
            set
            {
                // This setter has no equal-value check, so it always raises its events. Any value
                // other than true clears the duration through the PersonalStop setter, which may
                // raise its own notifications first.
                var before = CanBeSaved;

                _addStop = value;
                if (_addStop != true)
                {
                    PersonalStop = 0;
                }

                if (before != CanBeSaved)
                {
                    CanBeSavedChanged?.Invoke(this, new EventArgs());
                }
                OnPropertyChanged(nameof(IsEdited));
                OnPropertyChanged(nameof(AddStopText));
                OnPropertyChanged(nameof(IsAddStop));
                OnPropertyChanged(nameof(CanBeSaved));
                OnPropertyChanged(nameof(AddStop));
            }
        }

        public string AddStopText => AddStop == true ? "Yes" : "No";

        public bool IsAddStop => AddStop == true;

        /// <summary>
        /// Worked cases: null gives false, false gives true, true with 0 gives false, and true with
        /// 10 gives true.
        /// </summary>
        public bool CanBeSaved => AddStop == false || AddStop == true && PersonalStop > 0;

        public override bool Equals(object obj)
        {
            if (obj is HomeArrivalTimeUiModel uiModel)
            {
                return Equals(uiModel);
            }

            // For any other type, this falls back to reference equality.
            return base.Equals(obj);
        }

        public static bool operator ==(HomeArrivalTimeUiModel first, HomeArrivalTimeUiModel second)
        {
            if (first is null)
            {
                return second is null;
            }
            // first is not null here. The typed Equals returns false when second is null.
            return (first.Equals(second));
        }

        public static bool operator !=(HomeArrivalTimeUiModel first, HomeArrivalTimeUiModel second)
        {
            return !(first == second);
        }

        public bool Equals(HomeArrivalTimeUiModel other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // OldTime and the initial entry are left out, so two models match whenever their five
            // editable fields match.
            return _personalStop.Equals(other._personalStop) &&
                (_addStop == other._addStop || (_addStop?.Equals(other._addStop)).GetValueOrDefault()) &&
                ArrivalDate.Equals(other.ArrivalDate) &&
                ArrivalTime.Equals(other.ArrivalTime) &&
                IsDeclined.Equals(other.IsDeclined);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the same five fields that Equals compares, so equal models hash alike. The
                // unchecked block lets the multiplication wrap instead of throwing.
                var hashCode = 47;
                hashCode = hashCode * 53 ^ _personalStop.GetHashCode();
                hashCode = hashCode * 53 ^ _addStop.GetHashCode();
                hashCode = hashCode * 53 ^ ArrivalDate.GetHashCode();
                hashCode = hashCode * 53 ^ ArrivalTime.GetHashCode();
                hashCode = hashCode * 53 ^ IsDeclined.GetHashCode();

                return hashCode;
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
