/*
 * Loads an employee's job dates in windows that step backward in time, keeps the local store in
 * step with the job service, and exposes the growing list for display. The constructor syncs the
 * newest window at once. The load commands take a bunch number and sync the window from
 * _dates[bunchNo] up to _dates[bunchNo - 1], or from MinValue up to _dates[bunchNo - 1] for the
 * load-all command. A remote sync replaces the window's stored rows with the service's rows, and a
 * local load rereads every stored date from the window's lower bound upward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    [SuppressMessage("Usage", "CC0091:Use static method", Justification = "<Pending>")]
    [SuppressMessage("Usage", "CC0090:Use static lambda", Justification = "<Pending>")]
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    [Obsolete("Has to be removed after redesign")]
    internal class JobDateViewModel : JobStateBaseViewModel
    {
        private List<object> dor;
        public List<object> JobDates
        {
            get => dor;
            set
            {
                if (Equals(JobDates, value))
                {
                    return;
                }
                dor = value;
                // ShouldStartSyncProgress is computed from JobDates, so it is signalled as changed
                // too.
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(JobDates));
            }
        }
        /// <summary>
        /// Counts the windows between neighbouring _dates entries; with four entries this is 3.
        /// </summary>
        public int NumberOfBunches => _dates.Count - 1;
        public ICommand ItemTappedCommand { get; }
        public ICommand LoadMoreItemsCommand { get; }
        public ICommand LoadAllItemsCommand { get; }
        /// <summary>
        /// Window bounds from newest to oldest. Each window runs from the later entry in this list
        /// up to, but not including, the earlier one, so bunch 2 covers one month ago up to seven
        /// days ago.
        /// </summary>
        private readonly List<DateTime> _dates = new List<DateTime> { DateTime.MaxValue, DateTime.Today.AddDays(-7), DateTime.Today.AddMonths(-1), DateTime.MinValue };

        public JobDateViewModel()
        {
            ItemTappedCommand = this.GetThrottledCommand<JobDateModel>(jdate => ShowViewModel<TechJobsViewModel>(jdate.dtJobDate));
            LoadMoreItemsCommand = this.GetThrottledCommand<int>(async bunchNo => await GetSyncedDataAsync(_dates[bunchNo - 1], _dates[bunchNo]));
            LoadAllItemsCommand = this.GetThrottledCommand<int>(async bunchNo => await GetSyncedDataAsync(_dates[bunchNo - 1], _dates[_dates.Count - 1]));
            GetSyncedData(_dates[0], _dates[1]);
        }

        protected override bool ShouldStartSyncProgress => JobDates.Any();

        protected Task<List<JobDateModel>> GetDates(DateTime startDt, DateTime endDt)
        {
            return _db.Get<JobDateModel>(x =>
            x.EmpNo == empNo
            && x.dtJobDate >= startDt
            && x.dtJobDate < endDt, false);
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            // Reads from the window's lower bound up to MaxValue, so windows loaded earlier stay
            // in the list, newest first.
            var jdates = await GetDates((DateTime)arg[1], _dates[0]).ConfigureAwait(false);
            JobDates = jdates.OrderByDescending(x => x.dtJobDate).Cast<object>().ToList();
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            // The constructor passes the upper bound first, so arg[1] is the window start and
            // arg[0] its end.
            var startDate = (DateTime)arg[1];
            var endDate = (DateTime)arg[0];
            var remoteJobDates = await DependencyResolutionManager.Resolve<IJobServiceClient>().GetJobEmployeeDatesByDates(startDate, endDate).ConfigureAwait(false);
            // Local rows in the window with no remote row of the same date string and quantity are
            // deleted. Each remote row is then saved, matched on employee, date string and
            // quantity.
            var localJobDates = (await GetDates(startDate, endDate).ConfigureAwait(false))
                .Where(ljd => !remoteJobDates.Any(rjd => rjd.strjobDate.Equals(ljd.strjobDate) && rjd.Qty == ljd.Qty));
            foreach (var jobdate in localJobDates)
            {
                await _db.Delete<JobDateModel>(jobdate.Id).ConfigureAwait(false);
            }

            foreach (var jd in remoteJobDates)
            {
                await _db.Save(jd, x =>
                    x.EmpNo == jd.EmpNo
                    && x.strjobDate.Equals(jd.strjobDate)
                    && x.Qty == jd.Qty).ConfigureAwait(false);
            }
        }
    }
}
