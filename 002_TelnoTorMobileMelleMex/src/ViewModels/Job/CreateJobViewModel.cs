/*
 * Drives a job-creation form: the user searches for a customer by text, then picks a site, a
 * system and a job request, writes comments, and either assigns the job to a date and time or
 * gives a reason for leaving it unassigned. SearchAsync clears earlier state, loads customers and
 * cascades through SetupCustomerAsync and SetupSiteAsync. Those methods auto-select when only one
 * option exists or, when built from an existing job, pick the entry matching that job's numbers.
 * Picker pages hand their choice back through the action from GetOnClosePageAction, which
 * re-enters the same setup methods. Each setter raises notifications for the derived flags that
 * read it, so IsValid, which gates creation, stays current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;
using TelnoTor.Mobile.MelleMex.ViewModels.Job.CreateJob;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class CreateJobViewModel : MoreStateBaseViewModel
    {
        #region Constants
        /// <summary>
        /// SearchAsync ignores queries whose trimmed length is below this. A null query is not
        /// stopped by that check, because a lifted comparison with null is false.
        /// </summary>
        private const int SearchMinLength = 4;
        #endregion
        #region Commands
        private ICommand _searchCommand;
        private ICommand _clearSearchQueryCommand;
        private ICommand _addCustomerCommand;
        private ICommand _addSiteCommand;
        private ICommand _createJobCommand;
        #endregion
        #region Services
        private readonly ISystemsServiceClient _systemsServiceClient;
        private readonly ISiteServiceClient _siteServiceClient;
        private readonly ICustomerServiceClient _customerServiceClient;
        #endregion
        #region Private
        /// <summary>
        /// The two paths exclude each other through AssignJob. Assigning needs a date-time no
        /// earlier than the start time; leaving the job unassigned needs a non-empty reason.
        /// </summary>
        private bool IsAssignJobValid => AssignJob && !AssignDateInvalid;
        private bool IsUnassignedJobValid => !AssignJob && !string.IsNullOrEmpty(UnassignedComments);
        /// <summary>
        /// These are 0 when no existing job was supplied, and GetCustomersAsync treats a customer
        /// number of 0 as a request to search by text instead.
        /// </summary>
        private int JobCustNo => _techJob?.custNo ?? 0;
        private int JobSiteNo => _techJob?.SiteNo ?? 0;
        private int JobSystemNo => _techJob?.systemNo ?? 0;
        private TechJobModel _techJob;
        private DateTime _assignDate;
        private TimeSpan _assignTime;
        private Customer _selectedCustomer;
        private Site _selectedSite;
        private SystemDetailItem _selectedSystem;
        private JobRequest _selectedJobRequest;
        private string _searchCriteria;
        private List<Customer> _customers = new();
        private List<Site> _sites = new();
        private List<SystemDetailUiModel> _systems = new();
        private List<JobRequestUiModel> _jobRequests = new();
        private string _comments = string.Empty;
        /// <summary>
        /// Lower bound for AssignDateTime, fixed once in the constructor.
        /// </summary>
        private readonly DateTime _startTime;
        private bool _assignJob = true;
        private string _unassignedComments = string.Empty;
        #endregion
        #region Properties
        /// <summary>
        /// The setter also refreshes AssignToMeTitle, because that title is worded by how far the
        /// date lies from today.
        /// </summary>
        public DateTime AssignDate
        {
            get => _assignDate;
            set
            {
                if (DateTime.Equals(_assignDate, value))
                {
                    return;
                }
                _assignDate = value;
                NotifyPropertyChanged(nameof(AssignToMeTitle));
                NotifyPropertyChanged(nameof(AssignDateTime));
                NotifyPropertyChanged(nameof(AssignDateInvalid));
                NotifyPropertyChanged(nameof(IsAssignJobValid));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public TimeSpan AssignTime
        {
            get => _assignTime;
            set
            {
                if (TimeSpan.Equals(_assignTime, value))
                {
                    return;
                }
                _assignTime = value;
                NotifyPropertyChanged(nameof(AssignDateTime));
                NotifyPropertyChanged(nameof(AssignDateInvalid));
                NotifyPropertyChanged(nameof(IsAssignJobValid));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public string AssignToMeTitle => AssignToMe();

        public DateTime AssignDateTime => AssignDate.Date.Add(AssignTime);

        /// <summary>
        /// Compares raw ticks. With a start of 10:15 today, choosing 10:14 today marks the
        /// assignment invalid, while 10:15 or any later time keeps it valid.
        /// </summary>
        public bool AssignDateInvalid => AssignDateTime.Ticks < _startTime.Ticks;

        /// <summary>
        /// Notifies the whole chain of selection flags, because IsSiteSelected and IsSystemSelected
        /// each build on IsCustomerSelected.
        /// </summary>
        public Customer SelectedCustomer
        {
            get => _selectedCustomer;
            set
            {
                if (Equals(_selectedCustomer, value))
                {
                    return;
                }
                _selectedCustomer = value;
                NotifyPropertyChanged(nameof(IsCustomerSelected));
                NotifyPropertyChanged(nameof(IsSiteSelected));
                NotifyPropertyChanged(nameof(IsSystemSelected));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public Site SelectedSite
        {
            get => _selectedSite;
            set
            {
                if (Equals(_selectedSite, value))
                {
                    return;
                }
                _selectedSite = value;
                NotifyPropertyChanged(nameof(IsSiteSelected));
                NotifyPropertyChanged(nameof(IsSystemSelected));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public SystemDetailItem SelectedSystem
        {
            get => _selectedSystem;
            set
            {
                if (Equals(_selectedSystem, value))
                {
                    return;
                }
                _selectedSystem = value;
                NotifyPropertyChanged(nameof(IsSystemSelected));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public JobRequest SelectedJobRequest
        {
            get => _selectedJobRequest;
            set
            {
                if (Equals(_selectedJobRequest, value))
                {
                    return;
                }
                _selectedJobRequest = value;
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public string SearchCriteria
        {
            get => _searchCriteria;
            set
            {
                if (string.Equals(_searchCriteria, value, StringComparison.Ordinal))
                {
                    return;
                }
                _searchCriteria = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Equals on two lists compares references, so assigning any new list always notifies.
        /// Clearing the existing list in place raises nothing, which is why Clear notifies
        /// IsCustomersFound itself.
        /// </summary>
        public List<Customer> Customers
        {
            get => _customers;
            set
            {
                if (Equals(Customers, value))
                {
                    return;
                }
                _customers = value;
                NotifyPropertyChanged(nameof(IsCustomersFound));
                NotifyPropertyChanged(nameof(IsCustomerSelected));
                NotifyPropertyChanged(nameof(IsSiteSelected));
                NotifyPropertyChanged(nameof(IsSystemSelected));
                NotifyPropertyChanged(nameof(CustomerCountTitle));
                NotifyPropertyChanged(nameof(ClearSearchQueryCommand));
                NotifyPropertyChanged();
            }
        }

        public List<Site> Sites
        {
            get => _sites;
            set
            {
                if (Equals(Sites, value))
                {
                    return;
                }
                _sites = value;
                NotifyPropertyChanged(nameof(ClearSearchQueryCommand));
                NotifyPropertyChanged();
            }
        }

        public List<SystemDetailUiModel> Systems
        {
            get => _systems;
            set
            {
                if (Equals(Systems, value))
                {
                    return;
                }
                _systems = value;
                NotifyPropertyChanged(nameof(ClearSearchQueryCommand));
                NotifyPropertyChanged();
            }
        }

        public List<JobRequestUiModel> JobRequests
        {
            get => _jobRequests;
            set
            {
                if (Equals(JobRequests, value))
                {
                    return;
                }
                _jobRequests = value;
                NotifyPropertyChanged();
            }
        }

        public string Comments
        {
            get => _comments;
            set
            {
                if (string.Equals(_comments, value, StringComparison.Ordinal))
                {
                    return;
                }
                _comments = value;
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public bool AssignJob
        {
            get => _assignJob;
            set
            {
                if (_assignJob == value)
                {
                    return;
                }
                _assignJob = value;
                NotifyPropertyChanged(nameof(IsAssignJobValid));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(IsUnassignedJobValid));
                NotifyPropertyChanged(nameof(AssignToMeTitle));
                NotifyPropertyChanged(nameof(UnassignedCommentsVisible));
                NotifyPropertyChanged();
            }
        }

        public string UnassignedComments
        {
            get => _unassignedComments;
            set
            {
                if (string.Equals(_unassignedComments, value, StringComparison.Ordinal))
                {
                    return;
                }
                _unassignedComments = value;
                NotifyPropertyChanged(nameof(IsUnassignedJobValid));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged();
            }
        }

        public bool UnassignedCommentsVisible => !AssignJob;
        #endregion

        /// <summary>
        /// _startTime must be set before AssignDate and AssignTime, so the form opens on the start
        /// moment and the assigned path is already valid.
        /// </summary>
        public CreateJobViewModel()
        {
            var dateTime = DateTime.Now;
            // Removes only the whole-seconds part: 10:15:42 becomes 10:15:00, and any fraction of
            // a second stays.
            _startTime = dateTime.AddSeconds(-1 * dateTime.Second);

            AssignDate = _startTime.Date;
            AssignTime = _startTime.TimeOfDay;

            _customerServiceClient = DependencyResolutionManager.Resolve<ICustomerServiceClient>();
            _systemsServiceClient = DependencyResolutionManager.Resolve<ISystemsServiceClient>();
            _siteServiceClient = DependencyResolutionManager.Resolve<ISiteServiceClient>();

            // Not awaited; JobRequests fills in whenever the storage read completes.
            GetJobRequestsAsync();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the service clients and the start time
        /// exist before the job's search starts. SetJobInfoAsync itself is not awaited.
        /// </summary>
        public CreateJobViewModel(TechJobModel jobModel) : this()
        {
            SetJobInfoAsync(jobModel);
        }

        #region States
        private bool _isSearchDone;

        public bool IsSearchDone
        {
            get => _isSearchDone;
            set
            {
                if (_isSearchDone == value)
                {
                    return;
                }

                _isSearchDone = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Each flag requires the one before it. A system therefore counts as selected only if
        /// Customers is non-empty and a customer and a site are also chosen.
        /// </summary>
        public bool IsCustomersFound => Customers?.Count > 0;

        public bool IsCustomerSelected => IsCustomersFound && SelectedCustomer != null;

        public bool IsSiteSelected => IsCustomerSelected && SelectedSite != null;

        public bool IsSystemSelected => IsSiteSelected && SelectedSystem != null;
        #endregion

        #region IsValid
        /// <summary>
        /// With 0 customers this gives the empty-result text, with 1 the single-customer text, and
        /// with 5 the formatted text filled with 5.
        /// </summary>
        public string CustomerCountTitle
        {
            get
            {
                if (!(Customers?.Count > 0))
                {
                    return Texts.CreateJobEmptySearchResult;
                }
                return Customers?.Count == 1
                    ? Texts.CreateJobOneCustomersFound
                    : string.Format(Texts.CreateJobNCustomersFound, Customers.Count);
            }
        }

        /// <summary>
        /// Beyond the four selections and non-blank comments, AssignJob decides which of the two
        /// assignment checks can pass.
        /// </summary>
        public override bool IsValid => SelectedCustomer != null && SelectedSite != null && SelectedSystem != null && SelectedJobRequest != null && !string.IsNullOrWhiteSpace(Comments) && (IsAssignJobValid || IsUnassignedJobValid);
        #endregion

        /// <summary>
        /// Prefills the search box with the job's customer name and runs the search. Because
        /// JobCustNo is now non-zero, the lookup goes by customer number rather than by that text.
        /// Failures are reported and the busy state is released.
        /// </summary>
        private async Task SetJobInfoAsync(TechJobModel jobModel)
        {
            if (jobModel != null)
            {
                _techJob = jobModel;
                SearchCriteria = jobModel.CustomerName;
                try
                {
                    await SearchAsync(SearchCriteria);
                }
                catch (Exception exception)
                {
                    ReportService.Report(exception);
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Unassigned jobs get the plain title. Dates of today or earlier use the today text, and
        /// tomorrow uses its own text. Any later date uses a day count: for a date three days
        /// ahead, the format is filled with 3.
        /// </summary>
        private string AssignToMe()
        {
            if (!AssignJob)
            {
                return Texts.CreateJobAssigntoMe;
            }

            if (AssignDate.Date <= DateTime.Today)
            {
                return Texts.CreateJobAssigntoMeForToday;
            }

            if (AssignDate.Date == DateTime.Today.AddDays(1))
            {
                return Texts.CreateJobAssigntoMeForTomorrow;
            }

            return string.Format(Texts.CreateJobAssigntoMeInFewDays, (AssignDate.Date - DateTime.Today).Days);
        }

        /// <summary>
        /// A positive customer number fetches that one customer and wraps it in a list of zero or
        /// one element. Otherwise the phrase is looked up and may match many customers.
        /// </summary>
        private async Task<List<Customer>> GetCustomersAsync(int custNo, string searchPhrase)
        {
            if (custNo > 0)
            {
                var selectedCustomer = await _customerServiceClient.GetCustomerByCustNoAsync(custNo);
                return selectedCustomer is null ? new List<Customer>() : new List<Customer> { selectedCustomer };
            }
            return await _customerServiceClient.LookupCustomersAsync(searchPhrase);
        }

        private async Task<List<Site>> GetSitesAsync(int custNo)
        {
            return await _siteServiceClient.GetSitesByCustNoForNewJobAsync(custNo);
        }

        private async Task<List<SystemDetailUiModel>> GetFilteredSystemsAsync(int custNo)
        {
            return await _systemsServiceClient.GetFilteredSystemsForSiteAsync(custNo);
        }

        /// <summary>
        /// Resets every selection below the customer before loading that customer's sites, using 0
        /// when the customer is null. A single site is selected automatically.
        /// </summary>
        private async Task SetupCustomerAsync(Customer customer)
        {
            SelectedCustomer = customer;
            SelectedSite = null;
            SelectedSystem = null;
            SelectedJobRequest = null;

            var sites = await GetSitesAsync(SelectedCustomer?.CustNo ?? 0);
            Sites = sites;

            if (Sites.Count == 1)
            {
                await SetupSiteAsync(Sites.FirstOrDefault());
            }
        }

        /// <summary>
        /// Clears the system choice, then loads systems for the site's number. A null result
        /// becomes an empty list so later Count checks work.
        /// </summary>
        private async Task SetupSiteAsync(Site site)
        {
            SelectedSite = site;
            SelectedSystem = null;

            var systems = await GetFilteredSystemsAsync(SelectedSite?.SiteNo ?? 0);
            Systems = systems ?? new List<SystemDetailUiModel>();

            // One system is always picked. With several systems in existing-job mode, the one
            // whose SystemNo equals the job's is picked, or null if none matches.
            if (Systems?.Count == 1 || (Systems?.Count >= 1 && !SearchIsAllowed))
            {
                SelectedSystem = Systems.Count == 1 ? Systems.FirstOrDefault() : Systems.FirstOrDefault(el => el.SystemNo == JobSystemNo);
            }
        }

        private async Task GetJobRequestsAsync()
        {
            // Reads active request models, sorts them by description and maps them to UI models.
            // Because of ConfigureAwait(false), the JobRequests assignment may run off the UI
            // thread.
            var models = await StorageClient.Get<JobRequestModel>(el => el.IsActive, false).ConfigureAwait(false);
            JobRequests = AutoMapper.Map<IEnumerable<JobRequestUiModel>>(models.OrderBy(el => el.Description).ToList()).ToList();
        }

        /// <summary>
        /// Sets busy, then yields with Task.Delay before opening the customer picker on the main
        /// thread with the current Customers. The picker receives an action that clears IsBusy, and
        /// its chosen item comes back through GetOnClosePageAction.
        /// </summary>
        private async Task GoToCustomerAsync()
        {
            IsBusy = true;
            await Task.Delay(1).ConfigureAwait(false);
            await EssentialsService.InvokeOnMainThreadAsync(async () =>
            {
                await ShowViewModelAsync<GetCustomerForJobViewModel>(GetOnClosePageAction(Models.Constants.ActionTitleConsts.SelectCustomer.Text, null),
                                                                     Customers.ToList<BaseEntityWithAddress>(),
                                                                     (Action)(() => IsBusy = false));
            });
        }

        /// <summary>
        /// Works like GoToCustomerAsync but lists Sites on the same picker page type and uses the
        /// site action title.
        /// </summary>
        private async Task GoToSiteAsync()
        {
            IsBusy = true;
            await Task.Delay(1).ConfigureAwait(false);
            await EssentialsService.InvokeOnMainThreadAsync(async () =>
            {
                await ShowViewModelAsync<GetCustomerForJobViewModel>(GetOnClosePageAction(Models.Constants.ActionTitleConsts.SelectSite.Text, null),
                                                                     Sites.ToList<BaseEntityWithAddress>(),
                                                                     (Action)(() => IsBusy = false));
            });
        }

        /// <summary>
        /// Reads the four selections directly, so it relies on IsValid having ensured none is null.
        /// SpecifyKind only relabels AssignDateTime as UTC without shifting its value.
        /// </summary>
        private async Task CreateJobAsync()
        {
            IsBusy = true;
            var newJob = new JobCreation
            {
                CustNo = SelectedCustomer.CustNo,
                SiteNo = SelectedSite.SiteNo,
                SystemNo = SelectedSystem.SystemNo,
                JobRequestNo = SelectedJobRequest.Code,
                AssignJob = AssignJob,
                Comment = Comments,
                EmpNo = empNo,
                UnassignedReason = UnassignedComments,
                AssignDate = DateTime.SpecifyKind(AssignDateTime, DateTimeKind.Utc)
            };
            // If the service call throws, the exception propagates after the finally block and
            // BackAsync is skipped.
            try
            {
                await DependencyResolutionManager.Resolve<IJobWithResponseServiceClient>().CreateJobAsync(newJob);
            }
            finally
            {
                // IsBusy is cleared whether or not the service call throws.
                IsBusy = false;
            }
            await BackAsync();
        }

        #region Commands
        /// <summary>
        /// Each command is created on first access and then cached in its field.
        /// </summary>
        public ICommand SearchCommand => _searchCommand ??= GetThrottledCommand<string>(async query => await SearchAsync(query));

        public ICommand ClearSearchQueryCommand => _clearSearchQueryCommand ??= GetThrottledCommand(Clear);

        public ICommand AddCustomerCommand => _addCustomerCommand ??= GetThrottledCommand(GoToCustomerAsync);

        public ICommand AddSiteCommand => _addSiteCommand ??= GetThrottledCommand(GoToSiteAsync);

        public ICommand CreateJobCommand => _createJobCommand ??= GetThrottledCommand(CreateJobAsync);

        /// <summary>
        /// Search stays open only when no existing job was supplied. In existing-job mode,
        /// selections are matched to that job's numbers.
        /// </summary>
        public bool SearchIsAllowed => _techJob == null;
        #endregion

        /// <summary>
        /// Always clears earlier results first. A too-short query returns with IsSearchDone still
        /// false and IsBusy untouched.
        /// </summary>
        private async Task SearchAsync(string query)
        {
            Clear();
            if (query?.Trim().Length < SearchMinLength)
            {
                return;
            }

            IsBusy = true;
            Customers = await GetCustomersAsync(JobCustNo, query);

            // One result is taken as is. Several results are narrowed to the job's customer only
            // in existing-job mode; otherwise the user picks from the list.
            if (Customers?.Count == 1 || (Customers?.Count >= 1 && !SearchIsAllowed))
            {
                // With several customers, FirstOrDefault yields null when no customer has the
                // job's number, and SetupCustomerAsync then runs with null.
                var customer = Customers?.Count == 1 ? Customers.FirstOrDefault() : Customers.FirstOrDefault(el => el.CustNo == JobCustNo);
                await SetupCustomerAsync(customer);

                // Applies the same single-or-matching rule to sites, this time using JobSiteNo.
                if (Sites?.Count == 1 || (Sites?.Count >= 1 && !SearchIsAllowed))
                {
                    var site = Sites?.Count == 1 ? Sites.FirstOrDefault() : Sites.FirstOrDefault(el => el.SiteNo == JobSiteNo);
                    await SetupSiteAsync(site);
                }
            }
            // IsValid is raised explicitly because the cascade may leave selections set without a
            // final notification of it.
            IsSearchDone = true;
            IsBusy = false;
            NotifyPropertyChanged(nameof(IsValid));
        }

        /// <summary>
        /// Empties the lists in place instead of assigning new ones, so their setters never fire
        /// and the found flag is notified by hand.
        /// </summary>
        private void Clear()
        {
            IsSearchDone = false;
            SelectedCustomer = null;
            SelectedSite = null;
            SelectedSystem = null;
            SelectedJobRequest = null;
            Customers.Clear();
            Sites.Clear();
            Systems.Clear();
            NotifyPropertyChanged(nameof(IsCustomersFound));
        }

        /// <summary>
        /// The returned action acts on the first argument only: a Customer restarts the cascade
        /// from the customer and a Site from the site. Anything else is ignored, errors are
        /// reported, and busy is always cleared.
        /// </summary>
        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            return async args =>
            {
                IsBusy = true;
                try
                {
                    if (args is { Length: > 0 } && args.ElementAt(0) is Customer customer)
                    {
                        await EssentialsService.InvokeOnMainThreadAsync(async () =>
                        {
                            await SetupCustomerAsync(customer);
                        });
                    }
                    else if (args is { Length: > 0 } && args.ElementAt(0) is Site site)
                    {
                        await EssentialsService.InvokeOnMainThreadAsync(async () =>
                        {
                            await SetupSiteAsync(site);
                        });
                    }
                }
                catch (Exception exception)
                {
                    ReportService.Report(exception);
                }
                finally
                {
                    IsBusy = false;
                }
            };
        }
    }
}
