/*
 * Creates a time-off appointment for the current technician, taking branch and employee identity
 * from App's static state. Reasons listed in PunchTimeOutAndInReasons count as events with an
 * explicit end: they get state 2 and the supplied end time, passed through AppointmentHelper's
 * overnight correction. Other reasons get state 1 and an end of start plus the default duration in
 * minutes.
 */
using System;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Builders.Interfaces;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.Builders
{
    public class TimeOffAppointmentModelBuilder : ITimeOffAppointmentModelBuilder
    {
        public TimeOffAppointmentModel Build(
            string reason,
            string additionalInfo,
            DateTime startTime,
            DateTime endTime,
            int defaultTimeOffDuration,
            int timeOffId,
            bool isVisibleInJobList,
            int timeOffSubTypeId,
            int jobNumber,
            int? jobSeqNo)
        {
            // For a reason outside the list, a start of 09:00 with a default duration of 30 gives
            // an end of 09:30, and endTime is ignored.
            var timeOffModel = new TimeOffAppointmentModel
            {
                BranchNo = App.empBranchNo,
                EmpId = App.Tech.emp_id,
                EmpNo = App.Tech.emp_no,
                TimeOffState = SelectTimeOffState(reason),
                TimeOffType = reason,
                TimeOffStart = startTime,
                TimeOffEnd = SelectTimeOffEnd(reason, startTime, endTime, startTime.AddMinutes(defaultTimeOffDuration)),
                TimeOffTypeId = timeOffId,
                TimeOffSubTypeId = timeOffSubTypeId,
                AssociatedJobNumber = jobNumber,
                AssociatedJobSeqNo = jobSeqNo,
                Comments = additionalInfo,
                IsVisibleInJobList = isVisibleInJobList
            };

            return timeOffModel;
        }
        
        private byte SelectTimeOffState(string reason)
        {
            return GetIsEventWithEndTime(reason) 
                ? (byte)2 
                : (byte)1;
        }
        
        private DateTime SelectTimeOffEnd(string reason, DateTime startTime, DateTime endTime, DateTime defaultEndTime)
        {
            return GetIsEventWithEndTime(reason)
                ? AppointmentHelper.EndDateCorrectionForOvernightActivity(startTime, endTime)
                : defaultEndTime;
        }

        /// <summary>
        /// Matching uses Contains on the reason list, so the reason must equal an entry exactly.
        /// </summary>
        private bool GetIsEventWithEndTime(string reason)
        {
            return PunchOutReasonConsts.PunchTimeOutAndInReasons.Contains(reason);
        }
    }
}
