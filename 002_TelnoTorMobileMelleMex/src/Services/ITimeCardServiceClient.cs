/*
 * Declares the asynchronous time-card contract. It reads trainings, accrual and PTO balances,
 * commissions, pay-period totals and daily or monthly activity. It records punches, end-of-day and
 * home-arrival times, and whole time cards. The punch calls take dates and times as strings, while
 * most other members take DateTime, so callers convert to the type each member expects. Pay-period
 * members are keyed by the period end date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;

namespace TelnoTor.Mobile.MelleMex.Services
{
    internal interface ITimeCardServiceClient
    {
        Task<List<CertifiedTraining>> GetCertifiedTrainings();

        /// <summary>
        /// Returns the balance as a string, whereas GetAccrualBalanceTotalMinutes returns minutes
        /// as a decimal.
        /// </summary>
        Task<string> GetAccrualBalance();

        Task<decimal> GetPayPeriodTotalMinutes(DateTime PPendDate);

        Task<TelnoTor.Mobile.MelleMex.Models.UI.TimeCardSummaryUiModel> GetPayPeriodTotals(DateTime PPendDate);

        Task<decimal> GetAccrualBalanceTotalMinutes();

        Task<EmployeePtoBalance> GetLatestPtoBalanceForEmployee();

        Task<RmrCommission> GetRmrCommissionForJob(int jobNo);

        Task<List<RmrCommission>> GetRmrCommissions();

        Task<List<EndOfDay>> GetEndOfDays(DateTime workDate);

        /// <summary>
        /// The in-punch takes an outRecordID but no duration, whereas the out-punch takes a
        /// duration but no record ID.
        /// </summary>
        Task<TimePunch> RecordInTimePunch(int outRecordID, string reason, int reasonId, string additionalInformation, string myTime, string myDate, int timeOffSubTypeId, int associatedJobNumber, string caller);

        Task<TimePunch> RecordOutTimePunch(string reason, int reasonId, int duration, string additionalInformation, string myTime, string myDate, int timeOffSubTypeId, int associatedJobNumber, string caller);

        /// <summary>
        /// Combines an out punch and an in punch on one punchDate, with the out time and the in
        /// time passed as separate strings.
        /// </summary>
        Task<TimePunch> RecordTimePunchOutAndIn(string reason, int reasonId, int duration, string additionalInformation,
                                string punchDate, string punchOutTime, string punchInTime, int timeOffSubTypeId, int associatedJobNumber, string caller);

        Task<bool> SaveLateArrivalTime(string time, string date);

        Task<bool> SubmitEndOfDayTime(DateTime endOfDayTime);

        /// <summary>
        /// oldTime is nullable, so callers without a previous time pass null; isActive defaults to
        /// true.
        /// </summary>
        Task<bool> SubmitHomeArrivalTime(DateTime reportDate, DateTime arrivalTime, int personalStopDuration, bool update, TimeSpan? oldTime, bool isActive = true);

        Task<bool> SubmitHomeArrivalTimeOff(DateTime workDay, DateTime drivingStart, DateTime drivingEnd);

        /// <summary>
        /// ptoBackfillHours defaults to 0, so omitting it passes zero backfill hours.
        /// </summary>
        Task<bool> SubmitTimeCardData(DateTime timeCardDate, decimal ptoBackfillHours = 0);

        Task<bool> TimecardAlreadySubmitted(DateTime PPendDate);

        Task<List<JobClearedItem>> GetDailyActivitiesList(DateTime startDate);

        Task<List<TimeCardDayModel>> GetTimeCardDataForEmployee(DateTime PPendDate);

        /// <summary>
        /// Takes the pay-period date as a string, unlike the DateTime that
        /// GetTimeCardDataForEmployee uses.
        /// </summary>
        Task<List<TimeCardPunchModel>> GetTimeCardDayDataForEmployee(string payPeriodDate);

        Task<List<TimeZoneModel>> GetTimeZones();

        Task<bool> GetEmpAutoFillPTOFlag();

        Task<List<HomeArrivalReport>> GetHomeArrivalReports();

        /// <summary>
        /// forMonth defaults to false when omitted.
        /// </summary>
        Task<List<HomeArrivalTime>> GetHomeArrivalTimes(DateTime reportDate, bool forMonth = false);

        Task<List<JobClearedItem>> GetMonthlyActivities(DateTime endDate);

        Task<bool> UpdateAutoFillPTOFlag(bool autoFillFlag);

        /// <summary>
        /// Takes minutes as a decimal and returns a decimal.
        /// </summary>
        Task<decimal> UsePTOMinutes(decimal minutes);

        Task<List<TimeOffTypeModel>> GetTimeOffTypes();

        Task<List<TimeOffSubTypeModel>> GetTimeOffSubTypes();

        Task<List<NonProdHours>> GetOtherTimeCardDetails(DateTime PPendDate);

        Task<List<TimeOffAppointmentModel>> GetTimeCardDailyActivities();

        Task<string> GetLastClearedDate(DateTime myDate);
    }
}
