/*
 * Declares asynchronous payment operations for a customer: paying with a saved method, creating
 * card and bank payments, getting a card token, removing a saved method, and reading payment
 * settings, job payments and billing summaries. The payment calls take the job number as a string,
 * while the job lookups take it as an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Services
{
    internal interface IPaymentServiceClient
    {
        Task<bool> PaymentWithExistingPayment(int custNumber, string paymentType, decimal amt, string strJobNo);

        /// <summary>
        /// Takes raw card fields, a TokenNumber, the amount, the customer, the zip code and the
        /// security code, all in one call.
        /// </summary>
        Task<bool> CreateCCPayment(string CreditCardExpDate, string CreditCardNumber, string CardHolder, string TokenNumber, decimal amount, int custNumber, string strZip, string securityCode, bool savepayment, string strJobNo);

        Task<bool> CreateACHPayment(int custNumber, string bankAccountNumber, string routingNumber, decimal paymentAmount, bool savepayment, string strJobNo);

        Task<string> CreateGetCCToken(int custNumber, string CreditCardExpDate, string CreditCardNumber, string securityCode);

        Task<bool> RemovePaymentRequest(int custNumber, string baOrCC, string PaymentNumber);

        Task<bool> IsPaymentEnabled();

        Task<int> GetMaxSavedPaymentTypes();

        Task<List<string>> GetCustomersPaymentTypes(int custNumber);

        Task<List<JobPayment>> GetJobPayment(int jobNo);

        Task<BillingSummary> GetBillingSummary(int jobNo);

        Task<bool> InsertJobPayment(int jobNo, decimal amount, string checkNo, string paymentType);
    }
}
