using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services
{
    /// <summary>
    /// Keeps the tab badge counters and tells the home page when one changes: the notifications
    /// tab counts the stored notification entries the technician has not seen yet, the time card
    /// tab counts time records, the More tab counts what wants the technician's attention there.
    /// </summary>
    public class BadgesService
    {
        private static readonly Lazy<BadgesService> _instance = new Lazy<BadgesService>(() => new BadgesService());

        public static BadgesService Instance => _instance.Value;

        private int _timeRecordBadgesCounter;

        public event EventHandler<int> NotificationBadgesCounterChanged;
        public event EventHandler<int> TimeRecordBadgesCounterChanged;
        public event EventHandler<int> MoreTabBadgeCounterChanged;

        /// <summary>
        /// Counts the technician's stored notification entries that are not seen yet.
        /// </summary>
        public async Task UpdateNotificationBadgesCounter()
        {
            var notifications = await App.DataClient.Get<NotificationModel>(x => x.EmpNo == App.empNo && !x.IsSeen, false).ConfigureAwait(false);
            NotificationBadgesCounterChanged?.Invoke(this, notifications?.Count ?? 0);
        }

        /// <summary>
        /// Adds count to the time record counter, or with reset starts it again from count.
        /// </summary>
        public void UpdateTimeRecordBadgesCounter(int count, bool reset)
        {
            _timeRecordBadgesCounter = reset ? count : _timeRecordBadgesCounter + count;
            TimeRecordBadgesCounterChanged?.Invoke(this, _timeRecordBadgesCounter);
        }

        public void UpdateMoreTabBadgeCounter(int count)
        {
            MoreTabBadgeCounterChanged?.Invoke(this, count);
        }
    }
}
