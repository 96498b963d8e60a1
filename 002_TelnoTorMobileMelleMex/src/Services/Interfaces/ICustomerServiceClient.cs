using System.Collections.Generic;
using System.Threading.Tasks;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Services.Interfaces
{
    /// <summary>
    /// Customer lookup by free text or by customer number.
    /// </summary>
    public interface ICustomerServiceClient
    {
        /// <summary>
        /// It returns list of matched customers based on a search phrase
        /// </summary>
        /// <param name="searchPhrase">string searchPhrase</param>
        /// <returns>List[Customer]</returns>
        Task<List<Customer>> LookupCustomersAsync(string searchPhrase);

        /// <summary>
        /// It returns a customer by customer no - CustNo
        /// </summary>
        /// <param name="customerNo">int customerNo</param>
        /// <returns>P1Common.Customer</returns>
        Task<Customer> GetCustomerByCustNoAsync(int customerNo);
    }
}
