/*
 * Provides a one-text editor that creates a site note. The constructor copies the site number and
 * CS number from the job. On save the typed text is wrapped in a SiteNoteModel, stored through
 * ISiteNotesManager, and the page navigates back.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job.SiteNotes
{
    internal class AddSiteNoteViewModel : SingleEditorViewModel
    {
        private readonly int _siteNo;
        private readonly string _csNo;
        private readonly ISiteNotesManager _siteNotesManager;

        public AddSiteNoteViewModel(TechJobModel techJob)
        {
            _siteNo = techJob.SiteNo;
            _csNo = techJob.csno;
            _siteNotesManager = DependencyService.Resolve<ISiteNotesManager>();
        }

        public override string PageTitle => Texts.AddSiteNote;

        protected override async Task SaveAsync()
        {
            try
            {
                IsBusy = true;
                var siteNoteModel = ConstructSiteNoteModel();
                await _siteNotesManager.SaveSiteNote(siteNoteModel);
                // Navigation runs only after the save completes. A failure is reported, the page
                // stays open, and IsBusy is reset in finally.
                await BackAsync();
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

        /// <summary>
        /// StartDate is the device's local time at save. Author is the technician's trimmed name,
        /// or null when there is no technician or name. Offline records whether the app was offline
        /// when the note was created.
        /// </summary>
        private SiteNoteModel ConstructSiteNoteModel() =>
            new SiteNoteModel
            {
                Note = Text,
                SiteNo = _siteNo,
                CsNo = _csNo,
                StartDate = DateTime.Now,
                Author = App.Tech?.name?.Trim(),
                Offline = !App.isOnline
            };
    }
}
