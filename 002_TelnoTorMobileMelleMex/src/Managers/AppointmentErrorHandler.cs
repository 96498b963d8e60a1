/*
 * Marks the local time-off appointment model as synchronized with error when an API response
 * carries one of three appointment error codes. The code-to-action map lives in the inherited
 * Nodes dictionary, and the constructor replaces it whole. How the base class picks and runs an
 * entry is not part of this code.
 */
using System;
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;

namespace TelnoTor.Mobile.MelleMex.Managers
{
    public class AppointmentErrorHandler : ErrorHandler<TimeOffAppointmentModel, TpApiResponse<TimeOffAppointment>>, IAppointmentErrorHandler
    {
        public AppointmentErrorHandler() 
        {
            // All three entries do the same thing and ignore the response. A code added here gets
            // the same status-only treatment, with no message shown to the user.
            Nodes = new Dictionary<TpApiError, Action<TimeOffAppointmentModel, TpApiResponse<TimeOffAppointment>>>
            {
                { 
                    TpApiError.AppointmentRemovedOrDoesNotExist, 
                    (appointment, response) => { appointment.EntityStatus = EntityStatus.SynchronizedWithError; }
                },
                { 
                    TpApiError.AppointmentDriveTimeCodeConflows, 
                    (appointment, response) => { appointment.EntityStatus = EntityStatus.SynchronizedWithError; }
                },
                {
                    TpApiError.NonProductiveActivityCannotBeChanged,
                    (appointment, response) => { appointment.EntityStatus = EntityStatus.SynchronizedWithError; }
                }
            };
        }
    }
}
