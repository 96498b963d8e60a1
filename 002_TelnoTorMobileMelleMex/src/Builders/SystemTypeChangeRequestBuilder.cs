/*
 * Builds a local system type change request from a tech job. It copies the job, site, branch and
 * customer numbers and adds the given system, employee and optional employee action.
 */
using System;
using TelnoTor.Mobile.MelleMex.Builders.Interfaces;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;

namespace TelnoTor.Mobile.MelleMex.Builders
{
    public class SystemTypeChangeRequestBuilder : ISystemTypeChangeRequestBuilder
    {
        public SystemTypeChangeRequestLocal Build(TechJobModel techJob, int systemNo, string systemTypeId,
            string systemType, int empNo, bool isOnline, int? employeeActionNo = default)
        {
            // A missing customer number becomes 0. Offline requests get a fresh GUID as
            // ClientRequestId, while online ones leave it null.
            return new SystemTypeChangeRequestLocal
            {
                JobNo = techJob.JobNo,
                EmpNo = empNo,
                SiteNo = techJob.SiteNo,
                BranchNo = techJob.SiteBranchNo,
                CustomerNo = techJob.custNo.GetValueOrDefault(),
                SystemNo = systemNo,
                SystemTypeId = systemTypeId,
                SystemType = systemType,
                ClientRequestId = isOnline ? null : Guid.NewGuid().ToString(),
                EmployeeActionNo = employeeActionNo
            };
        }
    }
}
