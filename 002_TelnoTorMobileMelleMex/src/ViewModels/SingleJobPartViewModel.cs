/*
 * Shows one part that belongs to a job and lets the user delete it. The delete button starts out
 * visible only when the part says it can be deleted. The delete command is throttled and asks for
 * confirmation first. Only after the user confirms does it call the job part service, using the
 * job and the part given to the constructor. A successful delete navigates back. A failed one is
 * reported, the user is alerted, and the page stays open.
 */
using System;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.Base;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class SingleJobPartViewModel : BaseViewModel
    {
        private JobPartUiModel _jobPart;
        private readonly IJobPartService _jobPartService;
        private ICommand _deletePartCommand;


        public bool IsShowDeleteButton
        {
            get
            {
                return _isShowDeleteButton;
            }

            set
            {
                if (_isShowDeleteButton == value)
                    return;

                _isShowDeleteButton = value;
                NotifyPropertyChanged(nameof(IsShowDeleteButton));
            }
        }

        /// <summary>
        /// The field starts as true, but the constructor overwrites it from the part.
        /// </summary>
        private bool _isShowDeleteButton = true;

        public SingleJobPartViewModel(TechJobModel job, JobPartUiModel jobPartUiModel)
        {
            techJob = job;
            JobPart = jobPartUiModel;
            // A null part means the delete button is hidden.
            IsShowDeleteButton = JobPart?.CanBeDeleted ?? false;
            _jobPartService = new JobPartService();

            // Wrapping the command in a throttle keeps repeated taps from starting several delete
            // flows at once.
            DeletePartCommand = GetThrottledCommand(async () => await DeletePart());
        }

        public JobPartUiModel JobPart
        {
            get => _jobPart;
            set
            {
                if (Equals(_jobPart, value))
                    return;

                _jobPart = value;
                NotifyPropertyChanged(nameof(JobPart));
            }
        }

        public ICommand DeletePartCommand
        {
            get => _deletePartCommand;
            set
            {
                if (Equals(_deletePartCommand, value))
                    return;

                _deletePartCommand = value;
                NotifyPropertyChanged(nameof(DeletePartCommand));
            }
        }

        private async System.Threading.Tasks.Task DeletePart()
        {
            // If the user declines the dialog, the method returns before anything changes.
            var confirmation = await PopupService.ShowDialogYesNo(Texts.JobPartDeleteJobPart, Texts.JobPartDeleteThisJobPart);
            if (!confirmation)
                return;

            // A failed delete is reported, not rethrown: the user is told and the page stays open with
            // the part shown; the finally block clears the busy state, and only a successful delete
            // navigates back.
            try
            {
                IsBusy = true;
                await _jobPartService.DeletePart(techJob, JobPart);
            }
            catch (Exception e)
            {
                ReportService.Report(e);
                await PopupService.ShowAlert(Texts.JobPartErrorWhileProcessingRequest);
                return;
            }
            finally
            {
                IsBusy = false;
            }

            await BackAsync();
        }
    }
}
