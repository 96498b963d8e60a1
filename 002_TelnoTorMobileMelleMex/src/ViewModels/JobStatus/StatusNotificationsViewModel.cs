/*
 * Shows the notification messages tied to a job status change, read from the local database and
 * filtered by job, sequence, employee and status. The constructor starts GetMessages without
 * awaiting it. When asked to load, GetMessages first has the status service fetch messages for the
 * new status, and it reads the local copy only if that call reports success. Otherwise it reads
 * the local data directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper.DataServices;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.JobStatus
{
    class StatusNotificationsViewModel : JobStateBaseViewModel
    {
        private List<JobMessageUiModel> _messages;
        public List<JobMessageUiModel> Messages
        {
            get => _messages;
            set
            {
                if (Equals(Messages, value)) return;
                _messages = value;
                // PageTitle includes the message count, so it changes whenever the list is
                // replaced.
                NotifyPropertyChanged(nameof(PageTitle));
                NotifyPropertyChanged(nameof(Messages));
            }
        }
        /// <summary>
        /// Page Title Property
        /// <remarks>Creates the text for the page title, which could present the count of posts in the title</remarks>
        /// </summary>
        private static string PageTitleDefault => Texts.JobNotificationsTitle;
        /// <summary>
        /// For example, three messages give the default title followed by " (3)"; before any load
        /// the list is null and the plain title is shown.
        /// </summary>
        public string PageTitle => Messages == null ? PageTitleDefault : $"{PageTitleDefault} ({Messages.Count})";
        #region inits
        public StatusNotificationsViewModel(TechJobModel job, string status, bool loadMessages)
        {
            techJob = job;
            GetMessages(loadMessages, status);
        }
        public StatusNotificationsViewModel(TechJobModel job, string status) : this(job, status, true)
        {
        }
        #endregion
        #region methodhandlers
        private async Task GetMessages(bool loadMessages, string newStatus)
        {
            try
            {
                IsBusy = true;
                // A false result from the status service leaves Messages null, so the page keeps
                // the plain title.
                if (loadMessages)
                {
                    var job = await SetStatusService.GetStatusMessages(techJob.JobNo, empNo, (int)techJob.seqNo, techJob.SiteNo, techJob.custNo, newStatus, PostObjectNotifyOption.None);
                    if (job)
                    {
                        await LoadMessages(newStatus);
                    }
                }
                else
                {
                    await LoadMessages(newStatus);
                }
            }
            finally
            {
                // Cleared in finally, so the busy flag drops even if the service or database call
                // throws.
                IsBusy = false;
            }

        }

        private async Task LoadMessages(string status)
        {
            var messages = await _db.Get<JobMessage>(x => x.JobNo == techJob.JobNo && x.SeqNo == techJob.seqNo && x.EmpNo == techJob.EmpNo && x.Status == status, false);

            // OrderByDescending on a bool puts important messages (true) ahead of the rest;
            // otherwise the database order is kept.
            Messages = messages.OrderByDescending(x => x.IsImportant)
                .Select(x => AutoMapper.Map<JobMessageUiModel>(x)).ToList();
        }
        #endregion
    }
}
