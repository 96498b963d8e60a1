// Stand-in for Shiny (package Shiny.Core): a job that the job manager runs.
using System.Threading;
using System.Threading.Tasks;

namespace Shiny.Jobs
{
    public interface IJob
    {
        Task<bool> Run(JobInfo jobInfo, CancellationToken cancelToken);
    }
}
