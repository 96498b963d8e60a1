/*
 * Static helpers for time-off appointments. They resolve free-text type names against a small
 * alias table and the string constants of PunchOutReasonConsts. They also pick icons, colors and
 * sort ranks, and format an appointment's time span. Reminder and check calls go through one
 * lazily built upcoming-appointments service. Its first use blocks until the Forms container
 * reports it is initialized or ten seconds pass.
 */
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Services.Base;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    internal static class AppointmentHelper
    {
        /// <summary>
        /// The factory runs on the first read of Value and blocks the calling thread. It polls
        /// every 100 ms until App.IsInitalizedFormsContainer is true. After 10 s it stops waiting
        /// and creates the service anyway. Lazy's default mode runs this factory once, even when
        /// several threads ask at the same time.
        /// </summary>
        static readonly Lazy<IUpcomingAppointmentsService> _upcomingAppointmentsService = new Lazy<IUpcomingAppointmentsService>(() =>
        {
            var cancel = new CancellationTokenSource(10000).Token;

            System.Threading.Tasks.Task.Run(async () =>
            {
                while (!App.IsInitalizedFormsContainer)
                {
                    if (cancel.IsCancellationRequested)
                        break;

                    await System.Threading.Tasks.Task.Delay(100);
                }
            }).Wait();

            return new UpcomingAppointmentsService();
        });

        #region Fields
        /// <summary>
        /// Filled on the first read of AvailableTimeOffTypes. It holds a deferred query, so each
        /// enumeration reads the constants by reflection again.
        /// </summary>
        static IEnumerable<string> _availableTimeOffTypes;
        static Dictionary<string, string> _timeOffTypesMatches;
        #endregion
        #region Properties
        public static IEnumerable<string> AvailableTimeOffTypes => _availableTimeOffTypes ?? (_availableTimeOffTypes = GetAvailableTimeOffTypes<string>());
        /// <summary>
        /// Case-insensitive alias table that is checked before the constant list, so "misc" or
        /// "MISC" resolves to "Misc".
        /// </summary>
        public static Dictionary<string, string> TimeOffTypesMatches
        {
            get
            {
                var timeOffTypesMatches = _timeOffTypesMatches;
                if (_timeOffTypesMatches == null)
                {
                    timeOffTypesMatches = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                    timeOffTypesMatches.Add("MISCELLANEOUS", "Miscellaneous");
                    timeOffTypesMatches.Add("MISC", "Misc");

                    _timeOffTypesMatches = timeOffTypesMatches;
                }

                return timeOffTypesMatches;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns the values of public static constants of type T declared on PunchOutReasonConsts
        /// or its base types. IsLiteral with !IsInitOnly keeps const fields and drops static
        /// readonly ones.
        /// </summary>
        static IEnumerable<T> GetAvailableTimeOffTypes<T>()
        {
            var type = typeof(T);
            var flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;
            var fieldInfos = typeof(PunchOutReasonConsts).GetFields(flags);

            return fieldInfos
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly && fi.FieldType == type)
                .Select(x => (T)x.GetRawConstantValue());
        }

        /// <summary>
        /// Returns the canonical spelling, or null when neither the alias table nor a
        /// case-insensitive match against the constants finds the type. A null type throws from the
        /// dictionary lookup.
        /// </summary>
        public static string ResolveType(string type)
        {
            if (!TimeOffTypesMatches.TryGetValue(type, out var match))
                return AvailableTimeOffTypes.FirstOrDefault(x => string.Equals(x, type, StringComparison.InvariantCultureIgnoreCase));

            return match;
        }

        public static bool IsValidTpType(string type) => ResolveType(type) != null;

        /// <summary>
        /// Matches case-sensitively; any unlisted type gets the "inventory" icon.
        /// </summary>
        public static string ResolveIcon(string type)
        {
            switch (type)
            {
                case "Meeting":
                    return "meeting";
                case "Training":
                    return "training";
                case "Inventory":
                    return "inventory";
                case "Parts Pickup":
                    return "partsPickup";
                case "Vehicle Service ":
                    return "vehicleService";
                default:
                    return "inventory";
            }
        }

        public static Color GetStateColor(ETimeOffAppointmentState state)
        {
            switch (state)
            {
                case ETimeOffAppointmentState.EmpActive:
                    return AppStyles.ColorSet.GreenishYellow;
                case ETimeOffAppointmentState.ForServer:
                    return AppStyles.ColorSet.GreenColor;
                default:
                    return AppStyles.ColorSet.PrimaryLightDisabled;
            }
        }

        /// <summary>
        /// Builds "start – end" text. The shown times are rebuilt from the dates and the scheduled
        /// time spans in three cases: location downtime, start and end being the same midnight
        /// value with both scheduled times set, or a forced call. A missing scheduled time counts
        /// as zero. EmpActive appointments show only the start unless forced.
        /// </summary>
        public static string GetTimePeriodOfAppointment(this TimeOffAppointmentModel model,
            bool isForcedScheduledTime = false)
        {
            var timeOffStart = model.TimeOffStart;
            var timeOffEnd = model.TimeOffEnd;

            bool isScheduledTimeWithNoTimeOff =
                model.TimeOffStart == model.TimeOffEnd && model.TimeOffStart.TimeOfDay == default &&
                model.ScheduledTimeStart.HasValue && model.ScheduledTimeEnd.HasValue;

            if (model.TimeOffState == (int)ETimeOffAppointmentState.LocationDowntime || isScheduledTimeWithNoTimeOff ||
                isForcedScheduledTime)
            {
                timeOffStart = DateTimeHelper.ConstructDateTimeFromTimeSpan(model.TimeOffStart, model.ScheduledTimeStart ?? default);
                timeOffEnd = DateTimeHelper.ConstructDateTimeFromTimeSpan(model.TimeOffEnd, model.ScheduledTimeEnd ?? default);
            }

            var timeText = TimeHelper.FormatDate(timeOffStart) ?? "";

            if (!(model.TimeOffState == (int)ETimeOffAppointmentState.EmpActive) || isForcedScheduledTime)
                timeText += $" – {TimeHelper.FormatTodaysTime(timeOffEnd)}";

            return timeText;
        }

        public static string GetTimePeriodOfActiveAppointment(this TimeOffAppointmentModel model)
        {
            return $"{TimeHelper.FormatDate(model.TimeOffStart)} – {TimeHelper.FormatDate(model.TimeOffEnd)}";
        }

        /// <summary>
        /// Rank by state: ForServer 0, ForScheduling and every unlisted state 1, EmpActive 2,
        /// LocationDowntime 3.
        /// </summary>
        public static int GetAppointmentOrdeByStatus(this TimeOffAppointmentModel v)
        {
            var type = (ETimeOffAppointmentState)v.TimeOffState;
            switch (type)
            {
                case ETimeOffAppointmentState.LocationDowntime:
                   return 3;
                case ETimeOffAppointmentState.ForScheduling:
                    return 1;
                case ETimeOffAppointmentState.ForServer:
                    return 0;
                case ETimeOffAppointmentState.EmpActive:
                    return 2;
                default:
                    return type == ETimeOffAppointmentState.EmpActiveMobile ? 1 : 1;
            }
        }

        /// <summary>
        /// Moves the end forward one day when its time of day, in whole minutes, is earlier than
        /// the start's. For example, start 22:00 (1320) and end 06:00 (360) gives 360 &lt; 1320;
        /// true converts to 1, so the end becomes 06:00 the next day. Equal times leave the end
        /// unchanged.
        /// </summary>
        public static DateTime EndDateCorrectionForOvernightActivity(DateTime startTime, DateTime endTime) => 
            endTime.AddDays(Convert.ToInt32((int)endTime.TimeOfDay.TotalMinutes < (int)startTime.TimeOfDay.TotalMinutes));

        #endregion

        #region Methods
        /// <summary>
        /// The first call builds the shared service and can block for up to ten seconds.
        /// </summary>
        public static Task RemindAboutUpcomingAppointmentAsync()
        {
            return _upcomingAppointmentsService.Value.RemindAboutUpcomingAppointmentsAsync();
        }

        public static Task CheckForUpcomingAppointmentAsync()
        {
            return _upcomingAppointmentsService.Value.CheckForUpcomingAppointmentAsync();
        }

        #endregion
    }
}
