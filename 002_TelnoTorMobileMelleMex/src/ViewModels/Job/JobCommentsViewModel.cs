using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// The comments of the technician's own job. Comments are added through the add-comment
    /// action; the server gives the additional comments, which replace the stored additional ones
    /// and leave the job's other comments as they are.
    /// </summary>
    internal class JobCommentsViewModel : OtherJobCommentsViewModel
    {
        public JobCommentsViewModel(TechJobModel job) : base(job)
        {
        }

        protected override Expression<Func<JobCommentModel, bool>> RemoteCommentsMatch
        {
            get
            {
                var jobNo = techJob.JobNo;
                return x => x.JobNo == jobNo && x.CommentType == CommentTypes.AdditionalComment;
            }
        }

        protected override Task<List<JobCommentModel>> GetRemoteCommentsAsync()
        {
            return DependencyResolutionManager.Resolve<IEventHistoryServiceClient>().GetAdditionalJobComments(techJob.JobNo);
        }

        /// <summary>
        /// A comment added from this page is shown as soon as the add page closes.
        /// </summary>
        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            if (actionName == ActionTitleConsts.AddComment.Text)
            {
                return args => GetSyncedData();
            }

            return base.GetOnClosePageAction(actionName, job);
        }
    }
}
