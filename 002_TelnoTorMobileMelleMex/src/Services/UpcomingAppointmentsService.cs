using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Badge.Abstractions;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Repositories.Base;
using TelnoTor.Mobile.MelleMex.Services.Base;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Services
{
    /// <summary>
    /// Helps remind a user about upcoming appointments.
    /// Shows an alert while the application window is focused, otherwise sends a local notification.
    /// Uses the timings that are listed in the client options' UpcomingApointmentNotificationTiming.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [ExcludeFromCodeCoverage]
    public class UpcomingAppointmentsService : IUpcomingAppointmentsService
    {
        private static readonly string UpcomingAppointmentPopupTitle = Texts.UpcomingAppointmentPopupTitle;

        private readonly IDeviceNotification _deviceNotification;

        public UpcomingAppointmentsService()
        {
            _deviceNotification = DependencyService.Resolve<IDeviceNotification>();
        }

        /// <summary>
        /// Should be called when a user is notified about upcoming appointments
        /// using the timings that are stored within the client options' UpcomingApointmentNotificationTiming
        /// </summary>
        public Task RemindAboutUpcomingAppointmentsAsync() => CheckForUpcomingAppointmentAsync(true);

        /// <summary>
        /// Should be called when upcoming appointments have just been retrieved from the backend
        /// We notify a user only if there's an appointment that starts exactly he same time there's
        /// a notification for as specified in the <see cref="UpcomingAppointmentModel.NotificationShowTime"/>
        /// </summary>
        public Task CheckForUpcomingAppointmentAsync() => CheckForUpcomingAppointmentAsync(false);

        private async Task CheckForUpcomingAppointmentAsync(bool isReminder)
        {
            // When the user has turned these reminders off, nothing is fetched and no message is
            // shown.
            if (!DependencyService.Resolve<IUpcomingAppointmentsNotificationsEnablingRepository>().AreUpcomingNotificationsAllowedToShow)
            {
                return;
            }

            var timingModel = Configuration.ClientOptions.UpcomingApointmentNotificationTiming;
            // Max throws on an empty NotificationShowTime, so the timing list must hold at least
            // one value.
            var maxTime = timingModel.NotificationShowTime.Max();
            var now = DateTime.Now;
            // The query window reaches five minutes past the largest timing, e.g. timings 15 and
            // 30 fetch appointments starting within the next 35 minutes. A null result is treated
            // as an empty list.
            var list = await App.DataClient
                .GetTimeOffAppointmentsByDateRangeAndStateAsync(now, now.AddMinutes(maxTime + 5), App.empNo, ETimeOffAppointmentState.Todo).ConfigureAwait(false)
                ?? new List<TimeOffAppointmentModel>();

            foreach (var item in list)
            {
                var minutesToStart = item.TimeOffStart.GetDiffInMinutes(now);

                // Reminders fire for every appointment strictly between 0 and the largest timing
                // minutes away; with timings 15 and 30, one 20 minutes away is reported but one 30
                // minutes away falls to the exact-match check below.
                if (isReminder && (minutesToStart < maxTime && minutesToStart > 0))
                {
                    await ShowUpcomingAppointmentMessageAsync(item.TimeOffType, minutesToStart).ConfigureAwait(false);
                }
                else if (timingModel.NotificationShowTime.Where(x => x == minutesToStart).FirstOrDefault() > 0)
                {
                    await ShowUpcomingAppointmentMessageAsync(item.TimeOffType, minutesToStart).ConfigureAwait(false);
                }
            }
        }

        private async Task ShowUpcomingAppointmentMessageAsync(string activity, int timeToStart)
        {
            var message = string.Format(UpcomingAppointmentPopupTitle, activity, timeToStart);

            // A focused window gets an in-app alert; otherwise a local device notification is
            // sent, so exactly one of the two is used.
            if (App.WindowIsFocused)
            {
                await PopupService.ShowAlert(message);
            }
            else
            {
                _deviceNotification.SendNotification(message);
            }
        }
    }
}
