/*
 * Fetches a job's payments from the payment service and replaces the job's locally stored payments
 * with the fetched ones.
 */
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Managers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace TelnoTor.Mobile.MelleMex.Helpers
{
    public static class JobPaymentsHelper
    {
        public static async Task<List<JobPayment>> GetPaymentsForJob(int jobNo)
        {
            IPaymentServiceClient _paymentService = DependencyResolutionManager.Resolve<IPaymentServiceClient>();
            return await _paymentService.GetJobPayment(jobNo);
        }

        public static async Task UpdateLocalPayments(List<JobPayment> remotePayments, List<JobPaymentModel> payments)
        {
            // Nothing happens when the server returned no payments or there is no list to fill, so
            // stored payments survive an empty response.
            if (remotePayments?.Any() != true || payments == null)
                return;

            foreach (var rp in remotePayments)
            {
                // Each remote payment is converted and appended to the caller's list, which is
                // changed in place and keeps any entries it already held; all of them are saved
                // below.
                JobPaymentModel jp = new JobPaymentModel(rp);
                payments.Add(jp);
            }
            // The server's payments become the job's stored ones, in place of those stored before.
            var jobNo = remotePayments[0].job_no;
            await App.DataClient.Delete<JobPaymentModel>(p => p.JobNo == jobNo);
            await App.DataClient.SaveAll(payments);
        }

    }
}
