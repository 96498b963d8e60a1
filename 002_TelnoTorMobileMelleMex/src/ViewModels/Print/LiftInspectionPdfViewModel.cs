/*
 * Previews one lift inspection document and offers to email it. The constructor builds the title
 * with the version text, keeps the lowercase extension for the unsupported-format message, and
 * asks the document preview chain which view type fits the file. It then starts loading without
 * awaiting. Loading uses the local file if it exists; otherwise it downloads the document, saves
 * it under the server file name and recalculates the view type. In both cases it finally publishes
 * the file's root path as ReportUri.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain;
using TelnoTor.Mobile.MelleMex.Infrastructure.DocPreviewChain.PreviewChainItem.PdfPreview;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Pages.Job;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
    internal class LiftInspectionPdfViewModel : BaseViewModel
    {
        private string _fileFormat;
        private readonly LiftInspectionDoc _jobDoc;
        private readonly IMiscServiceClient _miscServiceClient;
        private readonly IDocPreviewChain _docPreviewChain;
        private DocumentViewType _viewToPresent;
        private string _reportUri;
        private string _title;

        public LiftInspectionPdfViewModel(LiftInspectionDoc doc, string docVersion)
        {
            Title = $"{Texts.LiftInspectionsListTitle} {docVersion}";
            _jobDoc = doc;
            // Extension without its dot, in lowercase: "Report.PDF" becomes "pdf". A null document
            // or file name gives an empty string.
            _fileFormat = Path.GetExtension(doc?.FileName ?? String.Empty).TrimStart('.').ToLower();

            _docPreviewChain = DependencyResolutionManager.Resolve<IDocPreviewChain>();
            _miscServiceClient = DependencyResolutionManager.Resolve<IMiscServiceClient>();
            
            MailCommand = GetThrottledCommand(OnMailCommand);
            
            // This first view type comes from the stored file name and is replaced if a download
            // brings a file under a different name.
            ViewToPresent = DefineViewToShow(doc.FileName);
            
            // Not awaited, so loading continues after the constructor returns. The document
            // sequence number falls back to 0 when the document is null.
            LoadInspections(_jobDoc?.DocSeqNo??0);
        }
        
        public DocumentViewType ViewToPresent
        {
            get => _viewToPresent;
            private set
            {
                if (_viewToPresent == value)
                {
                    return;
                }

                _viewToPresent = value;
                NotifyPropertyChanged(nameof(ViewToPresent));
            }
        }

        public string ReportUri
        {
            get => _reportUri;
            set
            {
                if (string.Equals(_reportUri, value, StringComparison.Ordinal))
                {
                    return;
                }

                _reportUri = value;
                NotifyPropertyChanged(nameof(ReportUri));
            }
        }

        /// <summary>
        /// Puts the lowercase extension into the localized message shown when the file is neither a
        /// PDF nor an image.
        /// </summary>
        public string NotSupportedFileFormatMessage
            => string.Format(Texts.LiftInspectionPreviewPageMessageIfNotPdfOrImage,  _fileFormat);

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }

        public ICommand MailCommand { get; }
        
        /// <summary>
        /// Opens the send page for the same job and document.
        /// </summary>
        private void OnMailCommand() => this.ShowViewModel<LiftInspectionSendViewModel>(techJob, _jobDoc);

        private async Task LoadInspections(int docSeqNo = 0)
        {
            try
            {
                IsBusy = true;
                
                // A null file name becomes an empty path, which is then checked for existence like
                // any other path.
                string tempFilePath = _jobDoc.FileName ?? string.Empty;
                if (!await FileHelper.ExistsAsync(tempFilePath).ConfigureAwait(false))
                {
                    var files = await _miscServiceClient
                        .GetLiftInspectionDocument(_jobDoc.JobNo, _jobDoc.JobSeqNo, docSeqNo).ConfigureAwait(false);

                    // A download is used only with non-empty bytes and a non-blank extension and
                    // file name; anything else counts as a failed download.
                    if (files != null &&
                        files.FileBytes?.Length > 0 &&
                        !string.IsNullOrWhiteSpace(files.FileExtension) &&
                        !string.IsNullOrWhiteSpace(files.FileName))
                    {
                        // The server's file name replaces the local path, and the view type is
                        // chosen again because its extension may differ from the stored one.
                        tempFilePath = files.FileName;
                        ViewToPresent = DefineViewToShow(tempFilePath);
                        // SaveFileAsync takes a stream, so the downloaded bytes are wrapped in a
                        // MemoryStream that is disposed after saving.
                        using (var ms = new MemoryStream(files.FileBytes))
                        {
                            await FileHelper.SaveFileAsync(tempFilePath, ms).ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        // After the alert the method stops with ReportUri unset, so no file is
                        // shown.
                        await PopupService.ShowAlert(Texts.FileCannotBeDownloaded).ConfigureAwait(false);
                        IsBusy = false;
                        return;
                    }
                }

                // Converts the saved or existing path to a path from the storage root for the
                // preview view.
                ReportUri = FileHelper.GetFilePathFromRoot(tempFilePath);
                // Raises ViewToPresent again even when its value did not change, which the setter
                // alone would skip.
                NotifyPropertyChanged(nameof(ViewToPresent));

                IsBusy = false;
            }
            catch (Exception ex)
            {
                // On an exception IsBusy is reset here.
                IsBusy = false;
                // The exception is reported and not rethrown; ReportUri keeps its earlier value.
                ReportService.Report(ex);
            }
        }
        
        private DocumentViewType DefineViewToShow(string fileName)
        {
            // The extension is upper-cased for the chain lookup: "scan.jpg" gives "JPG". A null
            // file name yields null, which is passed on as is.
            var fileExtension = Path.GetExtension(fileName)?.TrimStart('.').ToUpperInvariant();
            return _docPreviewChain.GetChainValue(fileExtension);
        }
    }
}
