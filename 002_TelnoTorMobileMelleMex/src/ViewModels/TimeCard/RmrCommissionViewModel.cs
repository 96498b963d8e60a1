/*
 * Backs a form for recording an RMR commission against a cleared job. Loading the remote data
 * fetches existing commissions from the time card service and reads the cleared jobs of yesterday,
 * today and tomorrow from the local database. Job number input from JobNoManual or
 * JobNoChangedCommand goes through SetJobNo, which trims the text and filters Jobs by prefix.
 * Saving first asks the server whether the nine-character job number may be used. It then checks
 * IsValid, posts the commission through the post data service and returns to the tab root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal class RmrCommissionViewModel : TimeCardStateBaseViewModel
    {
        /// <summary>
        /// Stays false until the first save attempt, and every error flag below is gated on it, so
        /// the form shows no errors before the user tries to save.
        /// </summary>
        private bool _isCompleted;
        /// <summary>
        /// Job numbers must have exactly this many characters; JobIsReported and IsValid use the
        /// literal 9 rather than this constant.
        /// </summary>
        private const int JOB_NO_LENGTH = 9;
        private TechJobModel _selectedItem;
        private string _selectedItemString;
        private List<string> _jobsString = new List<string>();
        private List<TechJobModel> _jobs = new List<TechJobModel>();
        /// <summary>
        /// Full unfiltered list of cleared jobs; SetJobNo resets Jobs to this before each filter so
        /// successive prefixes do not narrow an already filtered list.
        /// </summary>
        private List<TechJobModel> jobsLocal = new List<TechJobModel>();
        
        private List<RmrCommission> _rmrs;
        private DateTime _commissionDate;
        private int _jobNo;
        private string jobNoString = string.Empty;
        private string _description = string.Empty;
        private string _rmrIncreaseString;
        private bool _jobIsValid;
        private bool _jobIsValidated;

        private bool IsCompleted
        {
            get => _isCompleted;
            set
            {
                if (_isCompleted == value)
                {
                    return;
                }

                _isCompleted = value;
                NotifyPropertyChanged(nameof(IsDescriptionEmpty));
                NotifyPropertyChanged(nameof(IsJobNoIncorrect));
                NotifyPropertyChanged(nameof(IsRmrIncreaseError));
                NotifyPropertyChanged(nameof(IsDateIncorrect));
                NotifyPropertyChanged();
            }
        }

        public TechJobModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (Equals(_selectedItem, value))
                {
                    return;
                }

                _selectedItem = value;
                NotifyPropertyChanged();
                // Mirrors the picked job's number as text into SelectedItemString.
                SelectedItemString = value.JobNo.ToString();
            }
        }

        public string SelectedItemString
        {
            get => _selectedItemString;
            set
            {
                if (string.Equals(_selectedItemString, value))
                {
                    return;
                }

                _selectedItemString = value;
                NotifyPropertyChanged();
            }
        }


        public List<string> JobsString
        {
            get => _jobsString;
            set
            {
                if (Equals(JobsString, value))
                {
                    return;
                }

                _jobsString = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// CommissionDate starts at today's midnight, so it passes this check unless the user picks
        /// a later day.
        /// </summary>
        public bool IsDateIncorrect => IsCompleted && CommissionDate > DateTime.Now;

        public bool IsDescriptionEmpty => IsCompleted && string.IsNullOrWhiteSpace(Description);

        /// <summary>
        /// For example, "12345" has length 5, so it is flagged once IsCompleted is set.
        /// </summary>
        public bool IsJobNoIncorrect => IsCompleted && (string.IsNullOrWhiteSpace(JobNoString) || JobNoString.Length != JOB_NO_LENGTH);

        /// <summary>
        /// Blank or unparsable text yields an RmrIncrease of 0; a non-blank entry such as "-5" does
        /// not raise this flag, though IsValid still rejects it.
        /// </summary>
        public bool IsRmrIncreaseError => IsCompleted && RmrIncrease <= 0 && string.IsNullOrWhiteSpace(RmrIncreaseString);

        public List<TechJobModel> Jobs
        {
            get => _jobs;
            set
            {
                if (Equals(Jobs, value))
                {
                    return;
                }

                _jobs = value;
                NotifyPropertyChanged();
            }
        }

        public List<RmrCommission> Rmrs
        {
            get => _rmrs;
            set
            {
                if (Equals(Rmrs, value))
                {
                    return;
                }

                _rmrs = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime CommissionDate
        {
            get => _commissionDate;
            set
            {
                if (DateTime.Equals(_commissionDate, value))
                {
                    return;
                }

                _commissionDate = value;
                NotifyPropertyChanged(nameof(IsDateIncorrect));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public int JobNo
        {
            get => _jobNo;
            set
            {
                if (_jobNo == value)
                {
                    return;
                }

                _jobNo = value;
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public string JobNoString
        {
            get => jobNoString;
            set
            {
                if (string.Equals(jobNoString, value))
                {
                    return;
                }

                jobNoString = value;
                // A new number has not been looked up yet, nor approved.
                JobIsValidated = false;
                JobIsValid = false;
                NotifyPropertyChanged(nameof(IsJobNoIncorrect));
                NotifyPropertyChanged(nameof(JobNoManual));
                NotifyPropertyChanged(nameof(JobIsReported));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Binding alias for JobNoString whose setter goes through SetJobNo. Because of the
        /// truncation there, reading it back can differ from the typed text: "1234567890" reads
        /// back as "123456789".
        /// </summary>
        public string JobNoManual
        {
            get => JobNoString;
            set
            {
                if (string.Equals(JobNoManual, value))
                {
                    return;
                }
                SetJobNo(value);
                NotifyPropertyChanged();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (string.Equals(_description, value))
                {
                    return;
                }

                _description = value;
                NotifyPropertyChanged(nameof(IsDescriptionEmpty));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public string RmrIncreaseString
        {
            get => _rmrIncreaseString;
            set
            {
                if (string.Equals(_rmrIncreaseString, value))
                {
                    return;
                }

                _rmrIncreaseString = value;
                NotifyPropertyChanged(nameof(IsRmrIncreaseError));
                NotifyPropertyChanged(nameof(RmrIncrease));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public decimal RmrIncrease
        {
            get
            {
                // Parsed with the current culture; null or unparsable text gives 0, which IsValid
                // rejects.
                if (!decimal.TryParse(RmrIncreaseString, out decimal ret))
                {
                    return 0;
                }

                return ret;
            }
        }

        protected override bool ShouldStartSyncProgress => false;

        public bool JobIsValid
        {
            get => _jobIsValid;
            set
            {
                if (_jobIsValid == value)
                {
                    return;
                }

                _jobIsValid = value;
                NotifyPropertyChanged(nameof(JobIsReported));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public bool JobIsValidated
        {
            get => _jobIsValidated;
            set
            {
                if (_jobIsValidated == value)
                {
                    return;
                }

                _jobIsValidated = value;
                NotifyPropertyChanged(nameof(JobIsReported));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// True only after a lookup has finished for a nine-character number and the server
        /// returned a commission for that same job, which CheckJob records as JobIsValid being
        /// false.
        /// </summary>
        public bool JobIsReported => !JobIsValid && !IsBusy && JobNoString?.Length == 9 && JobIsValidated;
  
        public override bool IsValid
        {
            get
            {
                // This getter has a side effect: it may clear JobIsValid.
                if (JobIsValid)
                {
                    // JobNo is an int, so leading zeros vanish: "012345678" parses to 12345678,
                    // whose text has 8 characters, so approval is withdrawn.
                    if (JobNo.ToString()?.Length < 9)
                    {
                        JobIsValid = false;
                    }
                }

                // Every field must pass: positive nine-digit JobNo, non-blank JobNoString and
                // Description, RmrIncrease above 0, a server-approved job, and a date no later
                // than now.
                var ret = !(JobNo <= 0 ||
                    string.IsNullOrWhiteSpace(JobNoString) ||
                    string.IsNullOrWhiteSpace(Description) ||
                    JobNo.ToString()?.Length != 9 ||
                    RmrIncrease <= 0 ||
                    !JobIsValid ||
                    CommissionDate > DateTime.Now);

                return ret;
            }
        }

        public ICommand SearchCommand => GetThrottledCommand<string>(obj =>
        {
            return Task.CompletedTask;
        }, obj => !string.IsNullOrEmpty(obj.ToString()));

        public ICommand CancelCommand => GetThrottledCommand(GoToTabRoot);

        public ICommand JobNoChangedCommand { get; }

        /// <summary>
        /// Order matters: IsCompleted is set first so the error flags appear. The lookup runs
        /// before IsValid because only CheckJob can set JobIsValid to true. Without it, a typed
        /// number would never pass.
        /// </summary>
        public ICommand SaveTimeCommand => GetThrottledCommand(async () =>
        {
            IsCompleted = true;
            // A full-length number not yet approved is looked up on the server first.
            if (JobNoString.Length == JOB_NO_LENGTH && !JobIsValid)
            {
                await CheckJob();
            }

            if (!IsValid)
            {
                return;
            }
   
            // IsBusy is not reset here; the view is left through GoToTabRoot right after the post.
            IsBusy = true;
            await Save();
            GoToTabRoot();
        });

        public RmrCommissionViewModel()
        {
            // Built once here, unlike the other commands, which call GetThrottledCommand each time
            // their property is read.
            JobNoChangedCommand = GetThrottledCommand(arg => SetJobNo(arg?.ToString()));
            CommissionDate = DateTime.Today;
            GetSyncedData();
        }

        /// <summary>
        /// Cuts input to JOB_NO_LENGTH characters, e.g. "1234567890" becomes "123456789". It
        /// restores the full job list and keeps the jobs whose number text starts with the result.
        /// </summary>
        private void SetJobNo(string jNo)
        {
            var partJobNo = jNo?.ToString() ?? string.Empty;
            if (partJobNo.Length > JOB_NO_LENGTH)
            {
                partJobNo = partJobNo.Substring(0, JOB_NO_LENGTH);
            }

            Jobs = jobsLocal;

            // Empty or null input only restores the full list; JobNoString keeps its previous
            // value.
            if (string.IsNullOrEmpty(partJobNo))
            {
                return;
            }

            JobNoString = partJobNo;

            Jobs = Jobs.Where(j => j.JobNo.ToString().StartsWith(partJobNo)).ToList();
        }

        /// <summary>
        /// Only ensures Rmrs is a non-null list; no commissions are read locally.
        /// </summary>
        protected override Task GetLocalData(params object[] arg)
        {
            if (Rmrs == null)
            {
                Rmrs = new List<RmrCommission>();
            }

            return Task.CompletedTask;
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            // The server list replaces Rmrs before the local cleared jobs are loaded.
            Rmrs = await DependencyResolutionManager.Resolve<ITimeCardServiceClient>().GetRmrCommissions();
            await LoadJobs();
        }

        /// <summary>
        /// Parses JobNoString, asks the server for a commission on that job, and records the
        /// outcome in JobIsValid, JobIsValidated and JobNo, the fields IsValid reads.
        /// </summary>
        private async Task CheckJob()
        {
            IsBusy = true;
            var timeCardServiceClient = DependencyResolutionManager.Resolve<ITimeCardServiceClient>();
            var jobNo = 0;
            // A failed parse leaves jobNo at 0, which IsValid later rejects.
            int.TryParse(JobNoString, out jobNo);         
            var id = await timeCardServiceClient.GetRmrCommissionForJob(jobNo);         
            // Approved when the server returns nothing or a commission for a different job number.
            JobIsValid = id?.JobNo != jobNo;
            JobIsValidated = true;
            JobNo = jobNo;
            IsBusy = false;
            NotifyPropertyChanged(nameof(JobIsReported));
        }

        private async Task LoadJobs()
        {
            // The window runs from yesterday to tomorrow and is filtered by empNo.
            var jobs = await _db.GetJobsByClearDatesRangeAsync(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), empNo);
            // jobsLocal and Jobs start as the same list instance; SetJobNo's filter builds new
            // lists with ToList, so jobsLocal stays complete.
            jobsLocal = Jobs = jobs.Where(x => x.JobStatus == "Cleared").ToList();

            foreach (var item in Jobs)
            {
                // Numbers are added to the existing JobsString list in place, so no change
                // notification for JobsString is raised.
                JobsString.Add(item.JobNo.ToString());
            }
        }
        public async Task Save()
        {
            // The job number is stored both inside the model and on the wrapper; RmrIncrease is
            // the parsed decimal, not the raw text.
            var local = new RmrCommissionLocal
            {
                Model = new RmrCommission
                {
                    EmpId = App.Tech.emp_no,
                    EmpNo = App.empNo,
                    JobNo = JobNo,
                    RmrIncrease = RmrIncrease,
                    Description = Description,
                    CommissionDate = CommissionDate
                },
                JobNo = JobNo
            };

            // Asks the post service to report the outcome with both a toast and a notification.
            await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(local, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false);
        }
    }
}
