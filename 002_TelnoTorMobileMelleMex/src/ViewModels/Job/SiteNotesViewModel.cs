/*
 * Shows the notes for the job's site, newest first, read from local storage and refreshed through
 * the site notes manager. Sync starts in the constructor. The add-note page is opened with the
 * job, and closing any child page reloads the local notes so a new note appears.
 */
namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using MelleMex.Managers.Base;
    using MelleMex.Models;
    using MelleMex.Models.UI;
    using MelleMex.ViewModels.Base;
    using MelleMex.ViewModels.Job.SiteNotes;

    #region

    #endregion

    internal class SiteNotesViewModel : BaseViewModel
    {
        private TechJobModel _techJob;
        private List<SiteNoteUIModel> _siteNotes;

        public SiteNotesViewModel(TechJobModel techJob)
        {
            _techJob = techJob;

            TransitToAddSiteNoteCommand = GetThrottledCommand(async x => { await GoToAddSiteNotePage(); });

            // Sync starts here because this view model has no separate initialise step.
            GetSyncedData();
        }

        public List<SiteNoteUIModel> SiteNotes
        {
            get => _siteNotes;

            set
            {
                if (Equals(SiteNotes, value))
                {
                    return;
                }

                _siteNotes = value;
                NotifyPropertyChanged(nameof(SiteNotes));
            }
        }

        public ICommand TransitToAddSiteNoteCommand { get; }

        protected override bool ShouldStartSyncProgress => SiteNotes?.Any() == true;

        /// <summary>
        /// The remote fetch is delegated to the manager resolved from Xamarin.Forms'
        /// DependencyService, keyed by the site number.
        /// </summary>
        protected override Task GetRemoteData(params object[] arg) =>
            Xamarin.Forms.DependencyService.Resolve<ISiteNotesManager>().GetRemoteSiteNotes(_techJob.SiteNo);

        protected override async Task GetLocalData(params object[] arg)
        {
            var notes = await StorageClient.GetAllSiteNotesForSiteAsync(_techJob.SiteNo).ConfigureAwait(false);
            // Sorted by StartDate descending, and ties by SeqNo descending; two notes on the same
            // date with SeqNo 3 and 5 show 5 first.
            var uiModel = AutoMapper.Map<List<SiteNoteUIModel>>(notes).OrderByDescending(x => x.StartDate).ThenByDescending(x => x.SeqNo)
                .ToList();
            InvokeOnMainThread(() => { SiteNotes = uiModel; });
        }

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            // Any close, whatever its action name, reloads local notes so that a note just added
            // is listed.
            return (x) => { GetLocalDataAsync(); };
        }

        private async Task GoToAddSiteNotePage()
        {
            await this.ShowViewModelAsync<AddSiteNoteViewModel>(
                new object[] { _techJob });
        }
    }
}
