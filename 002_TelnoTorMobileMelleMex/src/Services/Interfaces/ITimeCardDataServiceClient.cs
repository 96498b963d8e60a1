/*
 * Declares asynchronous reads of the time-card system state and of pay periods, returned either as
 * UI range models or as PayPeriod models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Services.Interfaces
{
    public interface ITimeCardDataServiceClient
    {
        Task<TimeCardsSystemState> GetTimeCardSystemStateAsync();

        Task<List<PayPeriodRangeUiModel>> GetPayPeriodsAsync();
        /// <summary>
        /// n defaults to 2 when the caller omits it.
        /// </summary>
        Task<List<PayPeriod>> GetLastNPayPeriodsAsync(int n = 2);
    }
}
