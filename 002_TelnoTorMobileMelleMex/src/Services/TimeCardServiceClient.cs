/*
 * Wraps the time-card, time-off, home-arrival, end-of-day, commission, training and time-zone
 * calls of a remote service. Each method builds a query fragment of "&name=value" pairs and passes
 * it to the inherited GetObjectFromService or GetListFromService helper, keyed by an operation
 * name, which returns the typed result. Dates go out through the TimeHelper transfer formats or
 * through invariant-culture ToString. Failures are handled in three ways: report and return a
 * default, report and rethrow, or no catch at all.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Net.Http;
using System.Collections.Generic;
using System.Globalization;

using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Helper;

namespace TelnoTor.Mobile.MelleMex.Services
{
    /// <summary>
    /// Holds no fields of its own, so calls do not depend on each other's order and share only
    /// whatever state the TechMobileClient base keeps.
    /// </summary>
    internal class TimeCardServiceClient : TechMobileClient, ITimeCardServiceClient
    {
        /// <summary>
        /// myTime, myDate, reason and caller go into the query exactly as passed, so callers must
        /// supply them already in the form the service expects. Any exception is reported and
        /// turned into a null result.
        /// </summary>
        public async Task<TimePunch> RecordOutTimePunch(string reason, int reasonId, int duration, string additionalInformation, string myTime, string myDate, int timeOffSubTypeId, int associatedJobNumber, String caller)
        {
            try
            {
                // Only additionalInformation is URI-escaped; a null becomes an empty value, and a
                // comma or space becomes %2C or %20 so free text cannot split the pair list.
                return await GetObjectFromService<TimePunch>("RecordOutTimePunch", $"&reason={reason}&reasonId={reasonId}&duration={duration}&additionalInformation={Uri.EscapeDataString(additionalInformation ?? string.Empty)}&punchTime={myTime}&punchDate={myDate}" +
                                                                                    $"&timeOffSubTypeId={timeOffSubTypeId}&associatedJobNumber={associatedJobNumber}&caller={caller}");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return null;
            }
        }

        /// <summary>
        /// Closes an open punch, so it sends the outRecordID of that punch instead of a duration.
        /// </summary>
        public async Task<TimePunch> RecordInTimePunch(int outRecordID, string reason, int reasonId, string additionalInformation, string myTime, string myDate, int timeOffSubTypeId, int associatedJobNumber, String caller)
        {
            try
            {
                return await GetObjectFromService<TimePunch>("RecordInTimePunch", $"&reason={reason}&reasonId={reasonId}&additionalInformation={Uri.EscapeDataString(additionalInformation ?? string.Empty)}&punchTime={myTime}&punchDate={myDate}&outRecordID={outRecordID}" +
                                                                                    $"&timeOffSubTypeId={timeOffSubTypeId}&associatedJobNumber={associatedJobNumber}&caller={caller}");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return null;
            }
        }

        /// <summary>
        /// Records both punches in one call; the single punchDate is sent as punchOutDate and no
        /// separate date goes with punchInTime.
        /// </summary>
        public async Task<TimePunch> RecordTimePunchOutAndIn(string reason, int reasonId, int duration, string additionalInformation, string punchDate, string punchOutTime, string punchInTime, int timeOffSubTypeId, int associatedJobNumber, String caller)
        {
            try
            {
                return await GetObjectFromService<TimePunch>("RecordTimePunchOutAndIn", $"&reason={reason}&reasonId={reasonId}&duration={duration}&additionalInformation={Uri.EscapeDataString(additionalInformation ?? string.Empty)}&punchOutDate={punchDate}&punchOutTime={punchOutTime}&punchInTime={punchInTime}" +
                                                                                    $"&timeOffSubTypeId={timeOffSubTypeId}&associatedJobNumber={associatedJobNumber}&caller={caller}");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return null;
            }
        }

        /// <summary>
        /// A null result means either that the service sent null or that an exception was reported
        /// here.
        /// </summary>
        public async Task<String> GetAccrualBalance()
        {
            try
            {
                return await GetObjectFromService<String>("GetAccrualBalanceByEmpId");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return null;
            }
        }

        /// <summary>
        /// Has no try/catch, so any exception from the service call reaches the caller unreported.
        /// </summary>
        public async Task<EmployeePtoBalance> GetLatestPtoBalanceForEmployee()
        {
            return await GetObjectFromService<EmployeePtoBalance>("GetLatestPtoBalanceForEmployeeByEmpId");
        }

        public async Task<String> GetLastClearedDate(DateTime myDate)
        {
            try
            {
                // The date is formatted by TimeHelper.ToTransferDateString, the same format used
                // by the pay-period calls below.
                return await GetObjectFromService<String>("GetLastClearedDate", $"&myDate={TimeHelper.ToTransferDateString(myDate)}");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return null;
            }
        }

        public async Task<List<TimeOffAppointmentModel>> GetTimeCardDailyActivities()
        {
            try
            {
                // Uses the device's local DateTime.Now, so "today" follows the phone's clock and
                // time zone.
                var parameters = $"&startDate={TimeHelper.ToTransferDateString(DateTime.Now)}";
                // The operation name is sent as written and must match the server's name character
                // for character.
                return await GetObjectFromService<List<TimeOffAppointmentModel>>("GetTimeOffAppointmensDailyActivities", parameters);
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return null;
            }
        }

        public async Task<TimeCardSummaryUiModel> GetPayPeriodTotals(DateTime PPendDate)
        {
            try
            {
                return await GetObjectFromService<TimeCardSummaryUiModel>("GetPayPeriodTotalsByEmpId", $"&PPendDate={TimeHelper.ToTransferDateString(PPendDate)}");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return null;
            }
        }

        /// <summary>
        /// On failure this returns 0, which is indistinguishable from a pay period with no recorded
        /// minutes.
        /// </summary>
        public async Task<decimal> GetPayPeriodTotalMinutes(DateTime PPendDate)
        {
            try
            {
                return await GetObjectFromService<decimal>("GetPayPeriodTotalMinutesByEmpId", $"&PPendDate={TimeHelper.ToTransferDateString(PPendDate)}");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return 0;
            }
        }

        /// <summary>
        /// Reports and then rethrows with a bare throw, which keeps the original stack trace.
        /// Callers get the exception instead of a false that would read as "not yet submitted".
        /// </summary>
        public async Task<Boolean> TimecardAlreadySubmitted(DateTime PPendDate)
        {
            try
            {
                return await GetObjectFromService<Boolean>("TimecardAlreadySubmitted", $"&PPendDate={TimeHelper.ToTransferDateString(PPendDate)}");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                throw;
            }
        }

        /// <summary>
        /// Same report-and-rethrow handling as TimecardAlreadySubmitted, so callers need their own
        /// catch.
        /// </summary>
        public async Task<Boolean> GetEmpAutoFillPTOFlag()
        {
            try
            {
                return await GetObjectFromService<Boolean>("GetEmpAutoFillPTOFlag");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                throw;
            }
        }

        public async Task<List<TimeCardDayModel>> GetTimeCardDataForEmployee(DateTime PPendDate)
        {
            try
            {
                // Goes through GetListFromService rather than GetObjectFromService, and returns
                // null after reporting on failure.
                return await GetListFromService<TimeCardDayModel>("GetTimeCardDataForEmployeeByEmpId", $"&PPendDate={TimeHelper.ToTransferDateString(PPendDate)}");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return null;
            }
        }

        /// <summary>
        /// Not async: it returns the helper's task directly, and payPeriodDate is inserted verbatim
        /// without formatting or escaping.
        /// </summary>
        public Task<List<TimeCardPunchModel>> GetTimeCardDayDataForEmployee(string payPeriodDate)
        {
            return GetObjectFromService<List<TimeCardPunchModel>>("GetTimeCardDayDataForEmployeeByEmpId", $"&payPeriodDate={payPeriodDate}");
        }

        public async Task<List<NonProdHours>> GetOtherTimeCardDetails(DateTime PPendDate)
        {
            try
            {
                // Here the date goes out in invariant general format (MM/dd/yyyy HH:mm:ss) rather
                // than through TimeHelper, unescaped, so the value contains slashes, colons and a
                // space.
                return await GetObjectFromService<List<NonProdHours>>("GetOtherTimeCardDetailsByEmpId", $"&payPeriodDate={PPendDate.ToString(CultureInfo.InvariantCulture)}");
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
                return null;
            }
        }

        public async Task<Boolean> UpdateAutoFillPTOFlag(Boolean autoFillFlag)
        {
            // Interpolating a Boolean produces "True" or "False". Exceptions propagate unreported.
            return await GetObjectFromService<Boolean>("UpdateAutoFillPTOFlag", $"&autoFillFlag={autoFillFlag}");
        }


        public async Task<Boolean> SubmitTimeCardData(DateTime timeCardDate, decimal ptoBackfillHours = 0)
        {
            // ptoBackfillHours defaults to 0. Invariant formatting writes 1.5 as "1.5" even on a
            // device whose culture would write "1,5".
            return await GetObjectFromService<Boolean>("SubmitTimeCardData", $"&timeCardDate={TimeHelper.ToTransferDateString(timeCardDate)}&ptoBackfillHours={ptoBackfillHours.ToString(CultureInfo.InvariantCulture)}");
        }

        public async Task<decimal> UsePTOMinutes(decimal minutes)
        {
            // Unlike the other calls, this one passes two extra helper arguments, -1 and null.
            return await GetObjectFromService<decimal>("UsePTOMinutes", $"&minutes={minutes.ToString(CultureInfo.InvariantCulture)}", -1, null);
        }

        public async Task<decimal> GetAccrualBalanceTotalMinutes()
        {
            return await GetObjectFromService<decimal>("GetAccrualBalanceTotalMinutesByEmpId");
        }

        public async Task<Boolean> SaveLateArrivalTime(String time, String date)
        {
            return await GetObjectFromService<Boolean>("SaveLateArrivalTime", $"&lateTime={time}&lateDate={date}");
        }

        public async Task<Boolean> SubmitHomeArrivalTimeOff(DateTime workDay, DateTime drivingStart, DateTime drivingEnd)
        {
            // All three DateTimes use invariant general format, so each carries both date and time
            // of day.
            return await GetObjectFromService<Boolean>("SubmitHomeArrivalTimeOff", $"&workDay={workDay.ToString(CultureInfo.InvariantCulture)}&drivingStart={drivingStart.ToString(CultureInfo.InvariantCulture)}&drivingEnd={drivingEnd.ToString(CultureInfo.InvariantCulture)}");
        }

        public async Task<List<HomeArrivalReport>> GetHomeArrivalReports()
        {
            // Asks for reports from eight days before the current local time onward, time of day
            // included.
            var reportDate = DateTime.Now.AddDays(-8);
            return await GetObjectFromService<List<HomeArrivalReport>>("GetHomeArrivalReports", $"&reportDate={reportDate.ToString(CultureInfo.InvariantCulture)}");
        }

        public async Task<List<TimeOffTypeModel>> GetTimeOffTypes()
        {
            return await GetObjectFromService<List<TimeOffTypeModel>>("GetTimeOffTypes");
        }

        public async Task<List<TimeOffSubTypeModel>> GetTimeOffSubTypes()
        {
            return await GetObjectFromService<List<TimeOffSubTypeModel>>("GetTimeOffSubTypes");
        }

        public async Task<List<HomeArrivalTime>> GetHomeArrivalTimes(DateTime reportDate, bool forMonth = false)
        {
            // forMonth defaults to false and is sent as "True" or "False".
            return await GetObjectFromService<List<HomeArrivalTime>>("GetHomeArrivalTimes", $"&reportDate={reportDate.ToString(CultureInfo.InvariantCulture)}&forMonth={forMonth}");
        }

        public async Task<bool> SubmitHomeArrivalTime(DateTime reportDate, DateTime arrivalTime, int personalStopDuration, bool update, TimeSpan? oldTime, bool isActive = true)
        {
            // The oldDate pair is appended only when oldTime has a value; otherwise the fragment
            // stays empty and adds nothing to the query.
            string parameters = string.Empty;
            if (oldTime.HasValue)
            {
                // Rebuilds the previous arrival on the new arrival's calendar day. For example, an
                // arrival at 18:40 with oldTime 17:30 gives 17:30 on that same day.
                var oldDate = arrivalTime.Date.Add(oldTime.Value);
                parameters = $"&oldDate={oldDate.ToTransferDateTimeString()}";
            }
            
            // reportDate is sent under the name drivingStartTime, and every DateTime here uses the
            // ToTransferDateTimeString extension rather than invariant ToString.
            return await GetObjectFromService<bool>("SubmitHomeArrivalTimeWithStop", $"&drivingStartTime={reportDate.ToTransferDateTimeString()}&homeArrivalTime={arrivalTime.ToTransferDateTimeString()}&isActive={isActive}&personalStopDuration={personalStopDuration}&update={update}{parameters}");
        }

        public async Task<List<JobClearedItem>> GetDailyActivitiesList(DateTime startDate)
        {
            // Start and end are both startDate.Date (midnight of the same day), so the request
            // covers a single day.
            return await GetObjectFromService<List<JobClearedItem>>("GetDailyActivitiesList", $"&startDate={startDate.Date.ToString(CultureInfo.InvariantCulture)}&endDate={startDate.Date.ToString(CultureInfo.InvariantCulture)}");
        }

        public async Task<List<JobClearedItem>> GetMonthlyActivities(DateTime endDate)
        {
            // Builds midnight on the first of endDate's month. For an endDate of the 15th at
            // 14:00, the range runs from the 1st at 00:00 to the 15th at 14:00.
            var dateEnd = new DateTime(endDate.Year, endDate.Month, 1);
            // Reuses the GetDailyActivitiesList operation; only the range differs from
            // GetDailyActivitiesList above.
            return await GetObjectFromService<List<JobClearedItem>>("GetDailyActivitiesList", $"&startDate={dateEnd.ToString(CultureInfo.InvariantCulture)}&endDate={endDate.ToString(CultureInfo.InvariantCulture)}");
        }

        public async Task<List<EndOfDay>> GetEndOfDays(DateTime workDate)
        {
            return await GetObjectFromService<List<EndOfDay>>("GetEndOfDays", $"&workDate={workDate.ToString(CultureInfo.InvariantCulture)}");
        }

        public async Task<Boolean> SubmitEndOfDayTime(DateTime endOfDayTime)
        {
            return await GetObjectFromService<bool>("SubmitEndOfDayTime", $"&endOfDayTime={endOfDayTime.ToString(CultureInfo.InvariantCulture)}");
        }
        
        public async Task<RmrCommission> GetRmrCommissionForJob(int jobNo)
        {
            // jobNo is an int, so it needs no escaping.
            return await GetObjectFromService<RmrCommission>("GetRmrCommissionForJob", $"&jobNo={jobNo}");
        }
        
        public async Task<List<RmrCommission>> GetRmrCommissions()
        {
            // The count of 5 is fixed in the query; callers cannot ask for more or fewer records.
            return await GetObjectFromService<List<RmrCommission>>("GetRmrCommissions", $"&number=5");
        }

        public async Task<List<CertifiedTraining>> GetCertifiedTrainings()
        {
            // Uses the same fixed number=5 as GetRmrCommissions.
            return await GetObjectFromService<List<CertifiedTraining>>("GetCertifiedTrainings", $"&number=5");
        }

        /// <summary>
        /// Non-async pass-through with no parameters and no error handling.
        /// </summary>
        public Task<List<TimeZoneModel>> GetTimeZones()
        {
            return GetObjectFromService<List<TimeZoneModel>>("GetTimeZones");
        }
    }
}
