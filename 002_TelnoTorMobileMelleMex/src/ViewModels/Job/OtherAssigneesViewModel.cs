/*
 * The constructor starts a load that is not awaited. The load asks the job service client for the
 * job's assignees, drops the entries whose EmpNo equals empNo, and publishes the rest through
 * AssignedEmployees, whose setter raises change notification. IsBusy is true for the call and is
 * cleared in finally. A failed request is passed to ReportService, still ends the busy state, and
 * leaves the list as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// Lists the other technicians assigned to the job, as the server reports them.
    /// </summary>
    internal class OtherAssigneesViewModel : JobStateBaseViewModel
    {
        private List<AssignedEmployeeModel> _assignedEmployees;

        public List<AssignedEmployeeModel> AssignedEmployees
        {
            get => _assignedEmployees;
            set
            {
                if (Equals(AssignedEmployees, value))
                    return;

                _assignedEmployees = value;
                NotifyPropertyChanged(nameof(AssignedEmployees));
            }
        }

        public OtherAssigneesViewModel(TechJobModel job)
        {
            techJob = job;
            GetAssignedEmployeesAsync();
        }

        private async Task GetAssignedEmployeesAsync()
        {
            try
            {
                IsBusy = true;
                // ConfigureAwait(false) lets the assignment below run off the main thread. A null
                // response sets AssignedEmployees to null rather than to an empty list.
                var employees = await DependencyResolutionManager.Resolve<IJobServiceClient>().GetAssignedEmployees(techJob.JobNo).ConfigureAwait(false);
                // The technician viewing the job is not one of the "other" assignees.
                AssignedEmployees = employees?.Where(x => x.EmpNo != empNo).ToList();
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
