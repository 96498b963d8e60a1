/*
 * Client for the Customer service: looks customers up by a free-text phrase for job creation, or
 * fetches one by customer number.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TechPortal.Common.Models;
using TelnoTor.Mobile.MelleMex.Services.Interfaces;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class CustomerServiceClient : TechMobileClient, ICustomerServiceClient
    {
        protected override string ApiUrl => @"api/Customer.svc/";

        public Task<List<Customer>> LookupCustomersAsync(string searchPhrase)
        {
            return GetListFromServiceAsync<Customer>("LookupCustomersToCreateJob", "&searchPhrase=" + searchPhrase);
        }

        public Task<Customer> GetCustomerByCustNoAsync(int customerNo)
        {
            // This helper is given ApiUrl joined with the operation name, unlike the list lookup,
            // which passes only the operation name.
            return GetFromServiceAsync<Customer>(ApiUrl + "GetCustomerByCustNo", $"&customerNo={customerNo}");
        }
    }
}
