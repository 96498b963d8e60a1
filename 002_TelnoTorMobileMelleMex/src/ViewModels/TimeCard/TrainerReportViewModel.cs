/*
 * Keeps the trainer bonus form's inputs and the list of past certified trainings, and posts the
 * form through the post-data service. Each setter raises change notices for the computed
 * properties that read it, so IsValid, IsEndDateError and IsAlreadyClaimedToday rebind with their
 * inputs. The constructor calls the base class's GetSyncedData. This class supplies an empty
 * Reports list as its local data and the service's certified trainings as its remote data.
 * SaveTimeCommand posts only a valid form and then returns to the tab root. Saving never touches
 * Reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    /// <summary>
    /// Claims the certified trainer bonus for a period and lists the last submittals. A bonus
    /// already claimed today hides the form.
    /// </summary>
    internal class TrainerReportViewModel : TimeCardStateBaseViewModel
    {
        /// <summary>
        /// Trainer type and time unit start null, so IsValid stays false until both are chosen from
        /// TrainerTypes and TimeUnits.
        /// </summary>
        private string _trainerType;
        private string _timeUnit;
        /// <summary>
        /// Both dates start at today's midnight, so an untouched range is a single day and is not
        /// an end-date error.
        /// </summary>
        private DateTime _startDate = DateTime.Today;
        private DateTime _endDate = DateTime.Today;
        private List<CertifiedTraining> _reports;

        public List<string> TrainerTypes { get; } = new List<string> { "Field", "Classroom" };

        public List<string> TimeUnits { get; } = new List<string> { "Hours", "Days" };

        public string TrainerType
        {
            get => _trainerType;
            set
            {
                // Returning on an unchanged value keeps the page from getting repeated change
                // notices for the same selection.
                if (_trainerType == value)
                    return;

                _trainerType = value;
                NotifyPropertyChanged();
                // IsValid is computed, so it raises no notice of its own; every input it reads has
                // to announce it.
                NotifyPropertyChanged(nameof(IsValid));
            }
        }

        public string TimeUnit
        {
            get => _timeUnit;
            set
            {
                if (_timeUnit == value)
                    return;

                _timeUnit = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsValid));
            }
        }

        public DateTime StartDate
        {
            get => _startDate;
            set
            {
                if (_startDate == value)
                    return;

                _startDate = value;
                NotifyPropertyChanged();
                // Either date can flip the range check. For example, a start on the 5th with an
                // end on the 3rd makes IsEndDateError true and IsValid false.
                NotifyPropertyChanged(nameof(IsEndDateError));
                NotifyPropertyChanged(nameof(IsValid));
            }
        }

        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                if (_endDate == value)
                    return;

                _endDate = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsEndDateError));
                NotifyPropertyChanged(nameof(IsValid));
            }
        }

        /// <summary>
        /// Equal dates are allowed. The comparison covers the full values, time part included.
        /// </summary>
        public bool IsEndDateError => EndDate < StartDate;

        public override bool IsValid => !string.IsNullOrEmpty(TrainerType) && !string.IsNullOrEmpty(TimeUnit) && !IsEndDateError;

        public List<CertifiedTraining> Reports
        {
            get => _reports;
            set
            {
                // Equals compares the list references, so assigning a new list with the same rows
                // still notifies.
                if (Equals(_reports, value))
                    return;

                _reports = value;
                NotifyPropertyChanged();
                // IsAlreadyClaimedToday is computed from Reports and gets its notice here.
                NotifyPropertyChanged(nameof(IsAlreadyClaimedToday));
            }
        }

        /// <summary>
        /// Only the date part of BonusDate is compared, so a bonus dated today at 14:30 counts. A
        /// null Reports gives false.
        /// </summary>
        public bool IsAlreadyClaimedToday => Reports?.Any(x => x.BonusDate.Date == DateTime.Today) == true;

        public ICommand CancelCommand => GetThrottledCommand(GoToTabRoot);

        public ICommand SaveTimeCommand => GetThrottledCommand(async () =>
        {
            // An invalid form leaves IsBusy and the page unchanged.
            if (!IsValid)
            {
                return;
            }

            // IsBusy is set before the post is awaited. If Save throws, GoToTabRoot below is not
            // reached.
            IsBusy = true;
            await Save();
            GoToTabRoot();
        });

        public TrainerReportViewModel()
        {
            // IsCancelable is set before the sync starts.
            IsCancelable = true;
            GetSyncedData();
        }

        /// <summary>
        /// Progress for the sync is asked for only when Reports already holds at least one row.
        /// </summary>
        protected override bool ShouldStartSyncProgress => Reports?.Any() == true;

        protected override Task GetLocalData(params object[] arg)
        {
            // Gives an empty list so bindings never see null before remote data arrives.
            if (Reports == null)
            {
                Reports = new List<CertifiedTraining>();
            }

            return Task.CompletedTask;
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            // The service's list replaces the local one as a whole. A null result makes Reports
            // null again, and IsAlreadyClaimedToday reads that as not claimed.
            Reports = await DependencyResolutionManager.Resolve<ITimeCardServiceClient>().GetCertifiedTrainings();
        }

        private async Task Save()
        {
            // EmpId takes App.Tech.emp_no and EmpNo takes App.empNo. The period, unit and trainer
            // type come straight from the form.
            var local = new TrainerTimeLocal
            {
                Model = new TrainerTime
                {
                    EmpId = App.Tech.emp_no,
                    EmpNo = App.empNo,
                    StartDate = StartDate,
                    EndDate = EndDate,
                    TimeUnit = TimeUnit,
                    TrainerType = TrainerType
                }
            };

            // The post is awaited, so SaveTimeCommand navigates only after this call completes.
            await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(local, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false);
        }
    }
}
