/*
 * Job service client: job creation goes through the post-data client resolved at call time, while
 * job requests are read directly from the Job endpoint.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TechPortal.Common.Models;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public class JobWithResponseServiceClient : TechMobileClient, IJobWithResponseServiceClient
    {
        protected override string ApiUrl => @"api/Job.svc/";

        /// <summary>
        /// Wraps the model in a JobCreationLocal and posts it with the toast and notification flags
        /// combined; ApiUrl is not used on this path, and the returned bool is the post client's
        /// result.
        /// </summary>
        public async Task<bool> CreateJobAsync(JobCreation jobCreation)
        {
            var request = new JobCreationLocal()
            {
                Model = jobCreation
            };

            var result = await DependencyResolutionManager.Resolve<IPostDataServiceClient>()
                .PostObjectTask(request, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false)
                .ConfigureAwait(false);

            return result;
        }

        public Task<List<JobRequestModel>> GetJobRequestsAsync(DateTime changeDate)
        {
            // The change date goes in the app's transfer format, whatever the device culture.
            return GetListFromServiceAsync<JobRequestModel>("GetJobRequests", $"&changeDate={TimeHelper.ToTransferDateTimeString(changeDate)}");
        }
    }
}
