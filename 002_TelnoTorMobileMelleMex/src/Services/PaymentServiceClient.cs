/*
 * Wraps the payment calls of a remote service. Lookups go through GetObjectFromService or
 * GetListFromService with a query fragment. Changes are posted as JObjectWithStatus bodies through
 * PostObjectToSrvice. The three payment-creating methods and InsertJobPayment share one path: the
 * posted result is cast to string and passed to ProcessResponse, which turns it into a bool and
 * shows an alert on failure. The class keeps no fields, so calls can come in any order.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models;
using Xamarin.Essentials;

namespace TelnoTor.Mobile.MelleMex.Services
{
    internal class PaymentServiceClient : TechMobileClient, IPaymentServiceClient
    {
        public async Task<BillingSummary> GetBillingSummary(int jobNo) =>
           await GetObjectFromService<BillingSummary>("GetBillingSummary", $"&jobNo={jobNo}");

        public async Task<List<string>> GetCustomersPaymentTypes(int custNumber) =>
            await GetObjectFromService<List<string>>("GetCustomersPaymentTypes", $"&custNumber={custNumber}");

        public async Task<bool> RemovePaymentRequest(int custNumber, string baOrCC, string PaymentNumber)
        {
            // The service's bool is returned as is, without ProcessResponse, so a false result
            // shows no alert here.
            var data = new JObjectWithStatus(false) { { "custNumber", custNumber }, { "baOrCC", baOrCC}, { "PaymentNumber", PaymentNumber } };
            return await PostObjectToSrvice<bool>("RemovePaymentRequest", data);
        }
        public async Task<int> GetMaxSavedPaymentTypes() =>
            await GetObjectFromService<int>("GetMaxSavedPaymentTypes");

        public async Task<bool> CreateACHPayment(int custNumber, string bankAccountNumber,
            string routingNumber, decimal paymentAmount, bool savepayment, string strJobNo)
        {
            var data = new JObjectWithStatus(false) {
                { "custNumber", custNumber }, { "bankAccountNumber", bankAccountNumber},
                { "routingNumber", routingNumber}, { "paymentAmount", paymentAmount }, { "savepayment", savepayment},
                { "strJobNo", strJobNo },
            };
            // The result is requested as object and then cast, so the service must return a string
            // for the cast to succeed.
            var response = await PostObjectToSrvice<object>("CreateACHPayment", data);
            return await ProcessResponse((string)response);
        }

        public async Task<bool> CreateCCPayment(string CreditCardExpDate, string CreditCardNumber, string CardHolder,
            string TokenNumber, decimal amount, int custNumber, string strZip, string securityCode, bool savepayment, string strJobNo)
        {
            var data = new JObjectWithStatus(false) {
                { "CreditCardExpDate", CreditCardExpDate }, { "CreditCardNumber", CreditCardNumber},
                { "CardHolder", CardHolder}, { "TokenNumber", TokenNumber }, { "amount", amount},
                { "custNumber", custNumber }, { "strZip", strZip}, { "securityCode", securityCode },
                { "savepayment", savepayment}, { "strJobNo", strJobNo }
            };
            
            var response = await PostObjectToSrvice<object>("CreateCCPayment", data);
            return await ProcessResponse((string)response);
        }

        public async Task<bool> PaymentWithExistingPayment(int custNumber, string paymentType, decimal amt, string strJobNo)
        {
            // The assignment inside the initializer rewrites paymentType before it is stored. For
            // example, "Checking Account Payment" becomes "BA", while a value without that phrase
            // passes unchanged.
            var data = new JObjectWithStatus(false) {
                { "custNumber", custNumber }, { "paymentType", paymentType = paymentType.Replace("Checking Account Payment", "BA") },
                { "amt", amt },
            };
            // The job number key is added only when it is non-empty, so the body leaves it out
            // instead of sending an empty value.
            if (!string.IsNullOrEmpty(strJobNo))
                data.Add("strJobNo", strJobNo);
            var response = await PostObjectToSrvice<object>("PaymentWithExistingPayment", data);
            return await ProcessResponse((string)response);
        }

        public async Task<bool> InsertJobPayment(int jobNo, decimal amount, string checkNo, string paymentType)
        {
            // A null checkNo becomes an empty string, so the body never carries null for that key.
            checkNo = string.IsNullOrEmpty(checkNo) ? string.Empty : checkNo;
            // A check number is sent only for type "CK". For example, type "CC" with checkNo
            // "1001" posts an empty checkNo.
            var data = new JObjectWithStatus(false) {
                { "jobNo", jobNo }, { "paymentType", paymentType},
                { "checkNo", paymentType == "CK" ? checkNo : string.Empty }, { "amount", amount }
            };
            var response = await PostObjectToSrvice<object>("InsertJobPayment", data);
            return await ProcessResponse((string)response);
        }

        /// <summary>
        /// The token string is returned directly without ProcessResponse, and the task is passed
        /// through without awaiting.
        /// </summary>
        public Task<string> CreateGetCCToken(int custNumber, string CreditCardExpDate, string CreditCardNumber, string securityCode) =>
            PostObjectToSrvice<string>("CreateGetCCToken", new JObjectWithStatus(false) {
                { "custNumber", custNumber }, { "CreditCardExpDate", CreditCardExpDate },
                { "CreditCardNumber", CreditCardNumber }, { "securityCode", securityCode } });

        public async Task<List<JobPayment>> GetJobPayment(int jobNo) =>
            await GetListFromService<JobPayment>("GetJobPayment", $"&jobNo={jobNo}");

        #region ===[ Private methods ]===

        public async Task<bool> IsPaymentEnabled() =>
            await GetObjectFromService<bool>("IsPaymentEnabled");

        /// <summary>
        /// The match ignores case and only needs the substring "success" somewhere in the text. For
        /// example, "Payment SUCCESS" gives true. A message such as "Declined" shows an alert with
        /// the full text and gives false.
        /// </summary>
        private async Task<bool> ProcessResponse(string resultMessage)
        {
            if (resultMessage.ToLower().Contains("success"))
                return true;

            await PopupService.ShowAlert("Payment failed", $"Payment service's response:\r\n{resultMessage}");

            return false;
        }

        #endregion
    }
}
