/*
 * This punch-in view model is opened from an existing time-off appointment. It shows the scheduled
 * section only for appointments with a scheduled start, and only when the technician's flag allows
 * it. On leaving, it moves an appointment in state 1 to state 2 and saves it before the base
 * navigation runs.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.ViewModels.TimeCard
{
    internal class TimeInPunchAppointmentViewModel : TimeInPunchViewModel
    {
        public TimeInPunchAppointmentViewModel(TimeOffAppointmentUiModel appointment)
            : base(appointment)
        {
            Appointment = appointment;
        }

        public bool IsScheduledSectionIsVisible
        {
            get
            {
                return Tech.UseKronosCloud && !IsCustomAppointment;
            }
        }

        private bool IsCustomAppointment
        {
            get
            {
                // An appointment with no scheduled start counts as custom, and so does a missing
                // appointment.
                return Appointment?.ScheduledTimeStart == null;
            }
        }

        protected override Task Init()
        {
            // Base Init is not called, so only the punch-out reason is set up.
            InitPunchOutReason();
            return Task.FromResult(0);
        }

        public override async Task BackAsync()
        {
            if (Appointment?.TimeOffState == 1)
            {
                Appointment.TimeOffState = 2;
                await _db.Save((TimeOffAppointmentModel)Appointment);
            }

            await base.BackAsync();
        }
    }
}
