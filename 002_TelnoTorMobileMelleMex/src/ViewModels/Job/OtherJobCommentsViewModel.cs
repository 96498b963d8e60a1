using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// Shows the comments of a job grouped by comment type, important groups first. The comments
    /// are read from the device first and then refreshed from the server.
    /// </summary>
    internal class OtherJobCommentsViewModel : JobStateBaseViewModel
    {
        private List<CommentModel> _comments;

        public List<CommentModel> Comments
        {
            get => _comments;
            set
            {
                if (Equals(Comments, value)) return;
                _comments = value;
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(Comments));
            }
        }

        public OtherJobCommentsViewModel(TechJobModel job)
        {
            techJob = job;
            GetSyncedData();
        }

        protected override bool ShouldStartSyncProgress => Comments?.Any() == true;

        /// <summary>
        /// A comment tapped in the list is shown in full on the job comment page.
        /// </summary>
        public CommentModel SelectedComment
        {
            get => null;
            set
            {
                if (value == null)
                    return;

                techJob.JobCommentUiModel = value.Comment;
                GoToActionCommand.Execute(ActionTitleConsts.JobComment);
                // The list lets go of the row, so tapping it again opens it again.
                NotifyPropertyChanged(nameof(SelectedComment));
            }
        }

        /// <summary>
        /// The stored comments that the server list replaces.
        /// </summary>
        protected virtual Expression<Func<JobCommentModel, bool>> RemoteCommentsMatch
        {
            get
            {
                var jobNo = techJob.JobNo;
                return x => x.JobNo == jobNo;
            }
        }

        protected virtual Task<List<JobCommentModel>> GetRemoteCommentsAsync()
        {
            return DependencyResolutionManager.Resolve<IEventHistoryServiceClient>().GetJobComments(techJob.JobNo);
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            var comments = await GetRemoteCommentsAsync().ConfigureAwait(false);

            await StorageClient.ReinsertAll(comments, RemoteCommentsMatch).ConfigureAwait(false);
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            var jobNo = techJob.JobNo;
            var comments = await StorageClient.Get<JobCommentModel>(x => x.JobNo == jobNo).ConfigureAwait(false);

            var commentsUi = new List<CommentModel>();
            var groups = comments
                .GroupBy(x => x.CommentType)
                .OrderByDescending(g => g.Any(x => x.IsImportant))
                .ThenBy(g => g.Key);

            foreach (var group in groups)
            {
                var groupComments = group
                    .OrderByDescending(x => x.IsImportant)
                    .ThenByDescending(x => x.Date)
                    .ToList();

                // The header takes the first comment as its row, so a group holding an important comment
                // gets the important header.
                var rows = groupComments.Select(x => new CommentModel
                {
                    Comment = x,
                    Title = $"{TimeHelper.FormatDateValue(x.Date)} {string.Format(Texts.JobCommentsBy, x.Author)}",
                    ChangeUserTitle = string.Format(Texts.JobCommentsBy, x.ChangeUserName),
                    IsChangeUserTitleVisible = !string.IsNullOrWhiteSpace(x.ChangeUserName) && x.ChangeUserName != x.Author,
                    IsVisibleToCustomer = x.IsVisibleForCustomer
                }).ToList();
                rows[0].IsHeader = true;
                rows[0].HeaderText = group.Key.GetResourceText();

                commentsUi.AddRange(rows);
            }

            InvokeOnMainThread(() => Comments = commentsUi);
        }
    }
}
