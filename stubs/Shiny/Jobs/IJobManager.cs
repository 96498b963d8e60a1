// Stand-in for Shiny (package Shiny.Core): schedules and cancels jobs by identifier.
using System.Threading.Tasks;

namespace Shiny.Jobs
{
    public interface IJobManager
    {
        Task Schedule(JobInfo jobInfo);

        Task Cancel(string jobIdentifier);
    }
}
