/*
 * Shows an employee's time-off appointments as notifications that the user can filter by mode and
 * by type. The constructor fills the picker lists, sets both filters to "All" and calls
 * GetSyncedData. GetRemoteData fetches appointments from today to one month ahead and stores them
 * for empNo, and GetLocalData reads the stored appointments back and turns each one into a private
 * Appointments notification. SelectedNotifications is computed on every read from the full list
 * and both filters, and each setter that affects it raises its change notice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Notifications
{
    class NotificationsViewModel : MoreStateBaseViewModel
    {
        public NotificationsViewModel()
        {
            // The mode entries come from enum names so that they compare equal to Mode.ToString()
            // in the filter; a type entry matches only where its text equals a NotificationType
            // name.
            NotificationModes = new List<string> { NotificationMode.All.ToString(), NotificationMode.Private.ToString(), NotificationMode.Public.ToString() };
            NotificationTypes = new List<string> { "All", "General", "Appointments", "Achivements" };
            Notifications = new List<Notification>();
            SelectedType = All;
            SelectedMode = All;

            GetSyncedData();
        }

        /// <summary>
        /// Filter value meaning no restriction; the filter checks for it explicitly, since no enum
        /// name equals it.
        /// </summary>
        public string All => "All";

        List<string> notificationModes;
        public List<string> NotificationModes
        {
            get => notificationModes;
            set
            {
                if (Equals(NotificationModes, value))
                    return;

                notificationModes = value;
                NotifyPropertyChanged();
            }
        }

        string selectedMode;
        public string SelectedMode
        {
            get => selectedMode;
            set
            {
                if (string.Equals(selectedMode, value))
                    return;

                selectedMode = value;
                NotifyPropertyChanged(nameof(SelectedNotifications));
                NotifyPropertyChanged();
            }
        }

        string selectedType;
        public string SelectedType
        {
            get => selectedType;
            set
            {
                if (string.Equals(selectedType, value))
                    return;

                selectedType = value;
                NotifyPropertyChanged(nameof(SelectedNotifications));
                NotifyPropertyChanged();
            }
        }

        List<string> notificationTypes;
        public List<string> NotificationTypes
        {
            get => notificationTypes;
            set
            {
                if (Equals(NotificationTypes, value))
                    return;

                notificationTypes = value;
                NotifyPropertyChanged();
            }
        }

        List<Notification> notifications;
        public List<Notification> Notifications
        {
            get => notifications;
            set
            {
                if (Equals(Notifications, value))
                    return;

                notifications = value;
                NotifyPropertyChanged(nameof(NoNotifications));
                NotifyPropertyChanged(nameof(SelectedNotifications));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Reflects the full list, not the filtered one, so it stays false when the filters hide
        /// every item.
        /// </summary>
        public bool NoNotifications => Notifications.Count == 0;

        /// <summary>
        /// For example, with mode "Private" and type "All", every private notification is kept;
        /// with type "General", the appointment notifications are all dropped and the result is
        /// empty.
        /// </summary>
        public List<Notification> SelectedNotifications => Notifications
            .Where(el => (el.Mode.ToString().Equals(SelectedMode) || SelectedMode == All) && (el.Type.ToString().Equals(SelectedType) || SelectedType == All)).ToList();

        protected override bool ShouldStartSyncProgress => false;

        protected override async Task GetLocalData(params object[] arg)
        {
            // Reads only the rows stored for this employee number.
            var appointments = await StorageClient.Get<TimeOffAppointmentModel>(el => el.EmpNo == empNo);

            var notifications = new List<Notification>();
            // Every appointment becomes a private Appointments notification with the appointment
            // details as its text.
            appointments.ForEach(a => notifications.Add(new Notification {Type = NotificationType.Appointments, Mode=NotificationMode.Private, Description=a.Details} ));

            // The new list goes through the Notifications setter, which raises the change notices;
            // each load replaces the list, so a second load adds no appointment twice.
            InvokeOnMainThread(() =>
            {
                Notifications = notifications;
                // Each local load resets the mode filter to "All", while the type filter keeps its
                // value.
                SelectedMode = All;
            });
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            var svc = DependencyResolutionManager.Resolve<IMiscServiceClient>();
            var fromDate = DateTime.Today;
            // AddMonths clamps to the month's last day, so a start on the 31st before a 30-day
            // month ends on the 30th.
            var toDate = fromDate.AddMonths(1);
            List<TimeOffAppointmentModel> appointments = await svc.GetTimeOffAppointmentsByDateRange(fromDate, toDate);

            // The employee number and date range are stored with the appointments, and
            // GetLocalData later reads them back by employee number.
            await StorageClient.SaveAll(appointments, empNo, fromDate, toDate).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Plain data for one list entry; the filter compares its Mode and Type through their enum
    /// names.
    /// </summary>
    public class Notification
    {
        public string Description { get; set; }
        public NotificationMode Mode { get; set; }
        public NotificationType Type { get; set; }
    }
}
