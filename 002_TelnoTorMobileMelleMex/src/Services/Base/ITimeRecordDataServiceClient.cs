/*
 * Declares one asynchronous upsert that takes a TimeOffAppointmentModel and returns a
 * TpApiResponse wrapping a TimeOffAppointment business object.
 */
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Services.Base
{
    public interface ITimeRecordDataServiceClient
    {
        Task<TpApiResponse<TimeOffAppointment>> UpsertTimeRecord(TimeOffAppointmentModel appointment);
    }
}
