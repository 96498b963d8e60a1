/*
 * Takes a free-text comment for a job, along with flags for important and public, sends it to the
 * server and then adds it to the job's stored comment list. SaveAsync runs the steps in order: it
 * sets the view model busy and calls AddComment, which posts the comment and then calls
 * SaveComment; it navigates back only if neither step threw. The important flag is kept in two
 * places: as a prefix on the posted and stored text, and as the IsImportant field of the local
 * record.
 */
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class AddJobCommentViewModel : SingleEditorViewModel
    {
        public override string PageTitle => Texts.AddCommentTitle;

        private bool isImportantValue;
        /// <summary>
        /// Both setters return early when the value is unchanged, so bound views are notified only
        /// on a real change.
        /// </summary>
        public bool IsImportant
        {
            get => isImportantValue;
            set
            {
                if (isImportantValue == value)
                    return;

                isImportantValue = value;
                NotifyPropertyChanged(nameof(IsImportant));
            }
        }

        private bool isPublicValue;
        public bool IsPublic
        {
            get => isPublicValue;
            set
            {
                if (isPublicValue == value)
                    return;

                isPublicValue = value;
                NotifyPropertyChanged(nameof(IsPublic));
            }
        }

        /// <summary>
        /// This is read from the client options on every get, and no change notification is raised
        /// for it here.
        /// </summary>
        public bool DisplaySwitch => Configuration.ClientOptions.DisplayCommentsPublicSwitch;

        public AddJobCommentViewModel(TechJobModel job) : base(job)
        {
            // IsPublic starts from the base default, while IsImportant starts false.
            IsPublic = GetDefaultCommentsPublicValue;
        }

        /// <summary>
        /// If AddComment throws, the error is reported and BackAsync is skipped, so the page stays
        /// open. IsBusy is cleared in either case.
        /// </summary>
        protected override async Task SaveAsync()
        {
            try
            {
                IsBusy = true;
                await AddComment();
                await BackAsync();
            }
            catch (Exception ex)
            {
                CrossPlatformServices.ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected virtual async Task AddComment()
        {
            // add externally
            var postClient = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
            var jobComment = new JobCommentLocal
            {
                JobNo = techJob.JobNo,
                seqNo = techJob.seqNo,
                IsPublic = IsPublic,
                comment = GetPreparedComment()
            };

            // The post comes first, so if it throws, SaveComment never runs and no local copy is
            // written.
            await postClient.PostObjectTask(jobComment, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification)
                .ConfigureAwait(false);

            await SaveComment(jobComment)
                .ConfigureAwait(false);
        }

        private async Task SaveComment(JobCommentLocal jobComment)
        {
            var comments = await StorageClient.Get<JobCommentModel>(x => x.JobNo == techJob.JobNo)
                .ConfigureAwait(false);

            // Text takes the prepared comment, so an important comment is stored with the same
            // prefix that was posted. Both dates use local time.
            var newComment = new JobCommentModel
            {
                Author = App.Tech.name,
                ChangeUserName = App.Tech.name,
                CommentType = CommentTypes.AdditionalComment,
                CreateDate = DateTime.Now,
                Date = DateTime.Now,
                IsImportant = IsImportant,
                IsVisibleForCustomer = IsPublic,
                Text = jobComment.comment,
                JobNo = techJob.JobNo
            };

            comments.Add(newComment);

            // ReinsertAll with the same filter rewrites the job's whole comment set. That is why
            // the existing rows are read first and the new one is appended to them.
            await StorageClient.ReinsertAll(comments, x => x.JobNo == techJob.JobNo)
                .ConfigureAwait(false);
        }

        private string GetPreparedComment()
        {
            // For example, IsImportant true and Text "Leak" give "<!>Leak". With IsImportant
            // false, the text is returned unchanged.
            return (IsImportant ? "<!>" : string.Empty) + Text;
        }
    }
}
