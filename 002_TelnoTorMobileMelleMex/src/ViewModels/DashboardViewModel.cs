/*
 * A dashboard view model that holds a TechJobModel in the inherited techJob field and a list of
 * assigned employees that raises change notification when replaced.
 */
using System;
using System.Collections.Generic;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Pages.Job;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class DashboardViewModel : BaseViewModel
    {
        private List<AssignedEmployee> _assignedEmployees;

        public List<AssignedEmployee> AssignedEmployees
        {
            get => _assignedEmployees;
            set
            {
                // Static Equals handles nulls and compares lists by reference, so assigning the
                // same list instance raises no notification.
                if (Equals(AssignedEmployees, value))
                {
                    return;
                }

                _assignedEmployees = value;
                NotifyPropertyChanged();
            }
        }

        public bool ContentLoaded;

        public DashboardViewModel() : base()
        {
            // Starts with an empty job model.
            Init(new TechJobModel());
        }

        public DashboardViewModel(TechJobModel job) : base()
        {
            Init(job);
        }

        private void Init(TechJobModel job)
        {
            // A null job is replaced with a new model, so techJob is never null after
            // construction.
            job = job ?? new TechJobModel();
            techJob = job;
        }

        private void GetAssignedEmployees()
        {
            try
            {
                IsBusy = true;
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
