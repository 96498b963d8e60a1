/*
 * Sends one time-off appointment to the server through the "UpsertTimeOffAppointment" post and
 * copies the server's answer back onto the local model. When the device has no connection, it
 * returns an error response at once and sends nothing. On success the model takes the server id
 * and times and is marked synchronized. On failure the model is passed to the appointment error
 * handler instead. A null reply yields an empty response and leaves the model unchanged.
 */
using Newtonsoft.Json.Linq;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Services.Base;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Device = Xamarin.Forms.Device;

namespace TelnoTor.Mobile.MelleMex.Services
{
    [AppMethodExecutionTimersAttrib(checkMethodTimers: true)]
    [ExcludeFromCodeCoverage]
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class TimeRecordDataServiceClient : TechMobileClient, ITimeRecordDataServiceClient
    {
        private readonly IAppointmentErrorHandler _appointmentErrorHandler;
        public TimeRecordDataServiceClient()
        {
            // The error handler is resolved once, when the client is constructed, and reused for
            // every call.
            _appointmentErrorHandler = DependencyResolutionManager.Resolve<IAppointmentErrorHandler>();
        }

        /// <summary>
        /// Return TimeOffAppointments from TPWeb
        /// </summary>
        /// <param name="appointment"></param>
        /// <returns></returns>
        public async Task<TpApiResponse<TimeOffAppointment>> UpsertTimeRecord(TimeOffAppointmentModel appointment)
        {
            var response = new TpApiResponse<TimeOffAppointment>();

            // Checked before any serialization, so an offline call does no mapping work and leaves
            // `appointment` untouched.
            if (!App.CheckConnection())
            {
                response.AddErrorToResponse(BusinessObjects.Enums.TpApiError.OperationImpossibleFromLocalDb);
                return response;
            }

            var parameters = new JObjectWithStatus(false);
            // The appointment goes through the mapper and is then serialized into a JSON object
            // under the key "timeOffAppointment".
            parameters.Add("timeOffAppointment", JObject.FromObject(AutoMapper.Map<TimeOffAppointmentModel>(appointment)));

            response = await PostObjectToSrvice<TpApiResponse<TimeOffAppointment>>("UpsertTimeOffAppointment", parameters).ConfigureAwait(false);

            if (response is null)
            {
                // Returns a fresh response with no error added. The error handler is not called,
                // and the model keeps its current status.
                return new TpApiResponse<TimeOffAppointment>();
            }

            HandleResponse(response, appointment);

            return response;
        }

        private void HandleResponse(TpApiResponse<TimeOffAppointment> response, TimeOffAppointmentModel appointment)
        {
            if (response.Success)
            {
                // This assumes a successful response always carries a non-null `Response`. The
                // server's start and end times overwrite the local ones, so any adjustment made by
                // the server is kept.
                appointment.ServerId = response.Response!.ServerId;
                appointment.TimeOffStart = response.Response.TimeOffStart;
                appointment.TimeOffEnd = response.Response.TimeOffEnd;
                appointment.EntityStatus = EntityStatus.Synchronized;
                return;
            }

            // Every unsuccessful response, with or without errors, is passed to the handler
            // together with the model.
            _appointmentErrorHandler.Handle(appointment, response);
        }
    }
}
