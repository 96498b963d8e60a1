/*
 * Exposes one job's comment for display: its text, formatted date, author and importance, plus
 * flags that hide empty author and date labels and hide the separator when both are hidden.
 */
using System;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class JobCommentViewModel : BaseViewModel
    {
        private TechJobModel _job;

        public JobCommentViewModel(TechJobModel job) : base()
        {
            _job = job;
        }
        
        public int JobNo => _job.JobNo;

        public string Text => _job.JobCommentUiModel?.Text;

        public string Date => _job.JobCommentUiModel.Date.FormatDate();

        public string Author => _job?.JobCommentUiModel.Author;

        public bool IsImportant => _job.JobCommentUiModel.IsImportant;

        public bool IsAuthorLabelVisible => !string.IsNullOrWhiteSpace(_job.JobCommentUiModel.Author);

        /// <summary>
        /// A date of DateTime.MinValue counts as having no date.
        /// </summary>
        public bool IsDateLabelVisible => _job.JobCommentUiModel.Date.Date != DateTime.MinValue;
        
        public bool IsSeparatorVisible => IsAuthorLabelVisible || IsDateLabelVisible;
    }
}
