/*
 * This punch-out view model works from an existing time-off appointment and starts from that
 * appointment's comments. It locks the reason picker whenever an appointment is given and skips
 * loading local data. When leaving with a reason type chosen, it copies the appointment's start
 * and end times of day into the scheduled fields, sets the state to 1 and saves it.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal class TimeOutPunchAppointmentViewModel : TimeOutPunchViewModel
    {
        public TimeOutPunchAppointmentViewModel(TimeOffAppointmentUiModel appointment)
            : base(0)
        {
            Appointment = appointment;
            AdditionalInfoText = appointment?.Comments;
        }

        public override bool OutReasonsEnabled
        {
            get
            {
                // Reasons can be changed only when the screen was opened without an appointment.
                return Appointment == null;
            }
        }

        protected override async Task Init()
        {
            // Base initialisation runs first, and InitPunchOutReason runs after it.
            await base.Init();
            InitPunchOutReason();
        }

        protected override Task GetLocalData(params object[] arg)
        {
            // Overridden as a no-op, so this screen loads nothing from local storage.
            return Task.CompletedTask;
        }

        public override async Task BackAsync()
        {
            if (reasonType != null)
            {
                // Only the time-of-day parts are kept, so the scheduled fields drop the date.
                Appointment.ScheduledTimeStart = Appointment.TimeOffStart.TimeOfDay;
                Appointment.ScheduledTimeEnd = Appointment.TimeOffEnd.TimeOfDay;
                Appointment.TimeOffState = 1;
                await _db.Save((TimeOffAppointmentModel)Appointment);
            }

            await base.BackAsync();
        }
    }
}
