/*
 * Contract for turning the values of one time-off entry into a TimeOffAppointmentModel, including
 * its period, type ids and job number.
 */
using System;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Builders
{
    /// <summary>
    /// Builds the local time-off appointment of the current technician.
    /// </summary>
    public interface ITimeOffAppointmentModelBuilder
    {
        /// <summary>
        /// Only jobSeqNo may be absent; every other value has to be supplied.
        /// </summary>
        TimeOffAppointmentModel Build(
            string reason,
            string additionalInfo,
            DateTime startTime,
            DateTime endTime,
            int defaultTimeOffDuration,
            int timeOffId,
            bool isVisibleInJobList,
            int timeOffSubTypeId,
            int jobNumber,
            int? jobSeqNo);
    }
}
