/*
 * Lets a user pick a local file, attach it to the job's site as a typed document with comments,
 * and post it. GetRemoteData fetches document codes and saves them to storage. GetLocalData reads
 * the codes allowed for site upload into _docCodes and shows their descriptions as
 * CategoriesNames. SelectAsync reads the picked file and writes its name and base64 content into
 * the shared _jobDocument. UploadCommandAsync then adds job, site and comment fields to that same
 * object and posts it with the type found from SelectedCategory, so a file must be selected before
 * uploading.
 */
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Helper;
using Xamarin.Essentials;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
    public class UploadSiteDocViewModel : JobStateBaseViewModel
    {
        /// <summary>
        /// The limit passed with the byte count to FileHelper.FileSizeValidation; exceeding it only
        /// sets FileSizeNotCorrect.
        /// </summary>
        private const int MaxFileSize = 10; // in MB

        private readonly int _jobNo;
        private readonly int _siteNo;

        /// <summary>
        /// One instance for the page's lifetime: selection, removal and upload each change its
        /// fields in place.
        /// </summary>
        private readonly JobDocument _jobDocument;

        private readonly IMiscServiceClient _serviceClient;
        private readonly IPostDataServiceClient _postDataClient;

        /// <summary>
        /// Replaced by GetLocalData; SelectedDocType searches it by description to turn the chosen
        /// category back into a code.
        /// </summary>
        List<DocumentCodeModel> _docCodes = new List<DocumentCodeModel>();

        private List<string> _categoriesNames;
        private string _selectedCategory;
        private string _fileName;
        private string _fileSize;
        private bool _fileSizeNotCorrect;
        private string _filePath;
        private bool _fileLoaded;
        private string _comments;

        public UploadSiteDocViewModel(TechJobModel job)
        {
            _serviceClient = DependencyResolutionManager.Resolve<IMiscServiceClient>();
            _postDataClient = DependencyResolutionManager.Resolve<IPostDataServiceClient>();

            _jobDocument = new JobDocument();
            techJob = job;
            _jobNo = job.JobNo;
            _siteNo = job.SiteNo;

            // A SiteNo of zero or less is passed as null, so no site number is added to the label.
            var siteInfo = Texts.JobDetailsSiteNameAndNum + " : " + PropertyHelper.AggregateValues(job.Sitename, job.SiteNo > 0 ? (int?)job.SiteNo : null, ", ");

            SiteNameAndNo = siteInfo;

            // Runs last, after techJob and both clients are set, because the data overrides read
            // them.
            GetSyncedData(_jobNo);
        }


        protected override async Task GetRemoteData(params object[] arg)
        {
            InvokeOnMainThread(() => IsBusy = true);
            try
            {
                // The date argument is SqlDateTime.MinValue, the earliest date SQL Server stores,
                // converted to DateTime.
                var res = await _serviceClient.GetDocCodes((DateTime)SqlDateTime.MinValue).ConfigureAwait(false);

                await StorageClient.SaveAll(res).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // Failures are reported and not rethrown, so the finally block still clears the
                // busy flag.
                ReportService.Report(exception);
            }
            finally
            {
                InvokeOnMainThread(() => IsBusy = false);
            }
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            var res = await StorageClient.Get<DocumentCodeModel>(c => c.IsAllowedToSiteUpload).ConfigureAwait(false);

            _docCodes = res;

            // A null techJob counts as not residential, so the summary code is removed only when
            // the option is on and the job is known to be residential.
            if (Configuration.ClientOptions.IsWorkOrderSummaryEnabled && (techJob?.IsResidentialCustomer ?? false) == true)
            {
                _docCodes?.RemoveAll(x => x.Id == (short)TechDocCode.SummaryOfWorkPerformed);
            }

            // Descriptions serve as both display text and lookup key, so if two codes share a
            // description, SelectedDocType resolves to the first one in _docCodes.
            var namesInOrder = _docCodes?
                .OrderBy(x => x.SequenceInSite)
                .ThenBy(x => x.Description)
                .Select(c => c.Description).ToList();

            // Set on the main thread because the awaits above use ConfigureAwait(false); a null
            // _docCodes gives an empty list instead of null.
            InvokeOnMainThread(() => CategoriesNames = namesInOrder ?? new List<string>());
        }

        protected override bool ShouldStartSyncProgress => false;

        private TechDocCode SelectedDocType
        {
            get
            {
                // No category selected maps to Unknown without searching.
                if (string.IsNullOrEmpty(SelectedCategory)) return TechDocCode.Unknown;

                // A description with no matching code falls back to 0, which Enum.ToObject
                // converts to whatever TechDocCode member has value 0.
                return (TechDocCode)Enum.ToObject(typeof(TechDocCode),
                    _docCodes?.FirstOrDefault(c => c.Description == SelectedCategory)?.Id ?? 0);
            }
        }

        public List<string> CategoriesNames
        {
            get => _categoriesNames;
            set
            {
                // Equals on lists compares references, so assigning any new list raises the
                // notification even if its contents are the same.
                if (Equals(CategoriesNames, value)) return;
                _categoriesNames = value;
                NotifyPropertyChanged();
            }
        }

        public string SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                if (string.Equals(_selectedCategory, value, StringComparison.Ordinal)) return;

                _selectedCategory = value;

                // SelectedDocType and SubmitEnabled are computed from this value, so bindings are
                // told to re-read them as well.
                NotifyPropertyChanged(nameof(SelectedDocType));
                NotifyPropertyChanged(nameof(SubmitEnabled));
                NotifyPropertyChanged();
            }
        }

        public string SiteNameAndNo { get; }

        public string FileName
        {
            get => _fileName;
            set
            {
                if (string.Equals(_fileName, value, StringComparison.Ordinal)) return;

                _fileName = value;

                // Format, its text and SubmitEnabled all derive from FileName, so each is
                // re-notified when it changes.
                NotifyPropertyChanged(nameof(Format));
                NotifyPropertyChanged(nameof(FileFormatText));
                NotifyPropertyChanged(nameof(SubmitEnabled));
                NotifyPropertyChanged();
            }
        }

        public FileFormat Format => FileHelper.GetFileFormat(FileName);

        public string FileFormatText => Format.ToString();

        public string FileSize
        {
            get => _fileSize;
            set
            {
                if (string.Equals(_fileSize, value, StringComparison.Ordinal)) return;
                _fileSize = value;
                NotifyPropertyChanged();
            }
        }

        public bool FileSizeNotCorrect
        {
            get => _fileSizeNotCorrect;
            set
            {
                if (_fileSizeNotCorrect == value) return;
                _fileSizeNotCorrect = value;
                // FileValidated is the negation of this flag and needs its own notification.
                NotifyPropertyChanged(nameof(FileValidated));
                NotifyPropertyChanged();
            }
        }

        public bool FileValidated => !FileSizeNotCorrect;

        public string FilePath
        {
            get => _filePath;
            set
            {
                if (string.Equals(_filePath, value, StringComparison.Ordinal)) return;
                _filePath = value;
                NotifyPropertyChanged();
            }
        }

        public bool FileLoaded
        {
            get => _fileLoaded;
            set
            {
                if (_fileLoaded == value) return;
                _fileLoaded = value;
                NotifyPropertyChanged();
            }
        }

        public string Comments
        {
            get => _comments;
            set
            {
                if (string.Equals(_comments, value, StringComparison.Ordinal)) return;
                _comments = value;
                NotifyPropertyChanged(nameof(SubmitEnabled));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Upload is enabled only when a file name, non-empty comments and a category are all
        /// present.
        /// </summary>
        public bool SubmitEnabled => !string.IsNullOrEmpty(FileName) && !string.IsNullOrEmpty(Comments) && !string.IsNullOrEmpty(SelectedCategory);

        public ICommand SelectCommand => GetThrottledCommand(async () => await SelectAsync());

        /// <summary>
        /// Resets the display fields and clears the name and description on _jobDocument so a new
        /// file can be chosen.
        /// </summary>
        private void RemoveDocument()
        {
            FileName = string.Empty;
            FileSize = string.Empty;
            _jobDocument.DocDescr = _jobDocument.FileName = string.Empty;
            FileLoaded = false;
            FileSizeNotCorrect = false;
        }

        public ICommand CancelCommand => GetThrottledCommand(GoToJobListRoot);

        public ICommand RemoveDocumentCommand => GetThrottledCommand(RemoveDocument);

        public ICommand UploadCommand => GetThrottledCommand(async () => await UploadCommandAsync());

        /// <summary>
        /// Without storage permission it shows an alert and opens no picker; cancelling the picker
        /// returns with all state unchanged.
        /// </summary>
        private async Task SelectAsync()
        {
            try
            {
                if (!await CrossPermissionHelper.GetIsStoragePermissionAlreadyAllowedAsync())
                {
                    await PopupService.ShowAlert(Texts.SomePermissionsAreRequiredToSendFiles);
                    return;
                }

                var types = GetFileTypeListForPicker();

                var file = await FilePicker.PickAsync(new PickOptions
                {
                    PickerTitle = Texts.UploadDocPickerTitle,
                    FileTypes = types
                });

                if (file == null) return;

                using (var ioStream = await file.OpenReadAsync())
                {
                    // Copying into a memory stream lets the same bytes be saved locally, measured
                    // and encoded.
                    using (var fileStream = ioStream.StreamToMemoryStream())
                    {
                        await FileHelper.SaveFileAsync(file.FileName, fileStream);

                        var bytes = fileStream.ToArray();
                        FileName = file.FileName;
                        FilePath = FileHelper.GetFilePathFromRoot(file.FileName);
                        // Size text and the validation flag both come from the in-memory byte
                        // count, not from file metadata.
                        FileSize = FileHelper.GetFileSizeString(bytes.Length);
                        FileSizeNotCorrect = !FileHelper.FileSizeValidation(bytes.Length, MaxFileSize);
                        FileLoaded = true;

                        // Document description and file name are both set to the picked file's
                        // name.
                        _jobDocument.DocDescr = _jobDocument.FileName = file.FileName;
                        _jobDocument.DocContentString = bytes.BytesToBase64String();
                    }
                }
            }
            catch (FormatException ex)
            {
                await PopupService.ShowAlert(Texts.FileCannotBeUploaded);
                ReportService.Report(ex);
            }
            catch (Exception ex)
            {
                await PopupService.ShowAlert(Texts.SomethingWentWrong);
                ReportService.Report(ex);
            }
        }

        private async Task UploadCommandAsync()
        {
            // Checked again here because the type code is required below.
            if (string.IsNullOrEmpty(SelectedCategory))
            {
                await PopupService.ShowAlert(Texts.UploadDocPleaseSelectTypeAtFirst);
                return;
            }

            // Local functions give the main-thread calls named delegates for setting and clearing
            // the busy state.
            void SetBusy() => IsBusy = true;
            void SetNotBusy() => IsBusy = false;

            try
            {
                InvokeOnMainThread(SetBusy);

                _jobDocument.Comments = Comments;
                _jobDocument.JobNo = _jobNo;
                // seqNo is cast to int; an out-of-range value throws only in a checked context.
                _jobDocument.JobSeqNo = (int)techJob.seqNo;

                // Marks the document as belonging to the site entity, so EntityNo holds the site
                // number rather than the job number.
                _jobDocument.EntityCodeNo = (int)DocEntityCode.Site;
                _jobDocument.EntityNo = _siteNo;

                var jobDocumentEntity = new JobDocumentEntityLocal
                {
                    Model = _jobDocument,
                    DocType = SelectedDocType,
                    JobNo = _jobNo
                };

                // Navigation below runs only after this post completes; if it throws, the page
                // stays open, the error is reported and busy is cleared.
                await _postDataClient.PostObjectTask(jobDocumentEntity,
                                   PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification,
                                   notifyOnlyOnSuccess: false)
                               .ConfigureAwait(false);

                // BackAsync is marshalled to the main thread because ConfigureAwait(false) may
                // have resumed on another thread.
                await InvokeOnMainThreadAsync(BackAsync);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                InvokeOnMainThread(SetNotBusy);
            }
        }
    }
}
