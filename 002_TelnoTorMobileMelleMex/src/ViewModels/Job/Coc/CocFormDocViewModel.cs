/*
 * Previews the COC document of one form. The remote step asks the manager to sync the document for
 * the form, and the local step looks up the locally stored pointer by job number and fills in the
 * view type, file path and file type the base preview uses. When no pointer is found, the label
 * view is shown with a "cannot be downloaded" message instead of the base unsupported-format text.
 * InitializeAsync just forwards its arguments to the base GetSyncedDataAsync.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job.Coc
{
    public class CocFormDocViewModel : BaseDocPreviewViewModel, IInitializable
    {
        private readonly ICocManager _cocManager;

        private LocallyStoredDocPointerModel _cocDocPointer;

        private readonly CocFormSqlModel _cocForm;

        public override string Title => Texts.COCDocPreviewPageTitle;

        public override string NotSupportedFileFormatMessage => _cocDocPointer == null
            ? Texts.FileCannotBeDownloaded
            : base.NotSupportedFileFormatMessage;

        public CocFormDocViewModel(CocFormSqlModel cocForm,
            ICocManager cocManager,
            IDocPreviewChain docPreviewChain) : base(docPreviewChain)
        {
            _cocManager = cocManager;
            _cocForm = cocForm;
        }

        protected override bool ShouldStartSyncProgress => false;
        protected override async Task GetRemoteData(params object[] arg)
        {
            await _cocManager.SyncCocDocumentAsync(_cocForm).ConfigureAwait(false);
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            // A form without a job number is looked up as job 0.
            var cocDocPointer = await _cocManager.GetCocDocPointerModelAsync(_cocForm.JobNo ?? 0)
                .ConfigureAwait(false);

            _cocDocPointer = cocDocPointer;

            if (_cocDocPointer == null)
            {
                ViewToPresent = DocumentViewType.Label;
                return;
            }

            ViewToPresent = DefineViewToShow(_cocDocPointer.FileName);
            ReportUri = FileHelper.GetFilePathFromRoot(_cocDocPointer.FileName);
            // Example: a file named "report.PDF" gives the extension ".PDF", then "PDF" after
            // trimming, then FileType "pdf".
            FileType = Path.GetExtension(_cocDocPointer?.FileName ?? string.Empty).TrimStart('.').ToLower();
            // The message depends on whether a pointer was found, which has just been decided, so
            // it is re-announced here.
            NotifyPropertyChanged(nameof(NotSupportedFileFormatMessage));
        }

        public Task InitializeAsync(params object[] args) => GetSyncedDataAsync(args);
    }
}
