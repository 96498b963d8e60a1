/*
 * Creates a job from a JobCreation model with a bool result, and fetches job requests changed
 * since a date.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Models;
using TechPortal.Common.Models;

namespace TelnoTor.Mobile.MelleMex.Services
{
    public interface IJobWithResponseServiceClient
    {
        Task<bool>CreateJobAsync(JobCreation jobCreation);
        Task<List<JobRequestModel>> GetJobRequestsAsync(DateTime changeDate);
    }
}
