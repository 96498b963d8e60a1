/*
 * Wraps three read calls of the remote time card service: each passes a service operation name to
 * the base client's object or list getter, and only the pay period call adds a query parameter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TechPortal.Common.Models;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class TimeCardDataServiceClient : TechMobileClient, ITimeCardDataServiceClient
    {
        public async Task<TimeCardsSystemState> GetTimeCardSystemStateAsync() =>
            await GetObjectFromService<TimeCardsSystemState>("GetTimeCardSystemState");

        public async Task<List<PayPeriodRangeUiModel>> GetPayPeriodsAsync() =>
            await GetListFromService<PayPeriodRangeUiModel>("GetPayPeriods");

        /// <summary>
        /// With the default n of 2, the request carries "&amp;n=2" after the operation name.
        /// </summary>
        public async Task<List<PayPeriod>> GetLastNPayPeriodsAsync(int n = 2) =>
            await GetListFromService<PayPeriod>("GetLastNPayPeriods", $"&n={n}");
    }
}
