/*
 * Drives a screen that attaches one picked file to a technician job as a categorized document and
 * submits it. Both constructors resolve the managers and start GetSyncedData. The GetRemoteData
 * override stores document codes in local storage, and GetLocalData reads the uploadable ones back
 * to fill CategoriesNames. SelectAsync loads the picked file into the shared JobDocument as a
 * Base64 string and sets the file properties the view binds to. UploadCommandAsync then either
 * hands packing slips to SendJobDocViewModel or posts the document, with extra local saves for
 * some document types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Essentials;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
    /// <summary>
    /// Several bound properties are computed from others, so each setter also raises change
    /// notifications for the values that derive from it.
    /// </summary>
    internal class UploadJobDocViewModel : JobStateBaseViewModel
    {
        private readonly ICocManager _cocManager;
        private readonly ILiftInspectionManager _liftInspectionManager;
        /// <summary>
        /// Passed as the limit to FileHelper.FileSizeValidation together with the picked file's
        /// length in bytes.
        /// </summary>
        private const int MaxFileSize = 10;
        private readonly int jobNo;
        /// <summary>
        /// Filled by SelectAsync and completed by UploadCommandAsync; only the constructor taking a
        /// job creates it.
        /// </summary>
        private readonly JobDocument jobDocument;
        private string _selectedCategory;
        private bool _fileSizeNotCorrect;
        private List<string> _categoriesNames;
        private string _fileName;
        private string _fileSize;
        private string _filePath;
        private bool _fileLoaded;
        private string _comments;
        private bool _isAppliedToJob;

        /// <summary>
        /// Maps the chosen description back to its code. With no category, or with no code whose
        /// Description matches, the result is the enum value 0; a match with Id 7 gives
        /// (TechDocCode)7. It has no setter, so SelectedCategory's setter raises its change
        /// notification.
        /// </summary>
        private TechDocCode SelectedDocType =>
            string.IsNullOrEmpty(SelectedCategory)
                ? default(TechDocCode)
                : (TechDocCode) Enum.ToObject(typeof(TechDocCode),
                    _docCodes?.FirstOrDefault(c => c.Description == SelectedCategory)?.Id ?? 0);

        /// <summary>
        /// Resolves the COC manager from the container but creates the lift inspection manager
        /// directly; with no job given, GetSyncedData starts without arguments.
        /// </summary>
        public UploadJobDocViewModel()
        {
            _cocManager = DependencyResolutionManager.Resolve<ICocManager>();
            _liftInspectionManager = new LiftInspectionManager();
            GetSyncedData();
        }

        /// <summary>
        /// Keeps the job for GetLocalData and the upload, and passes its number to GetSyncedData.
        /// </summary>
        public UploadJobDocViewModel(TechJobModel job)
        {
            _cocManager = DependencyResolutionManager.Resolve<ICocManager>();
            _liftInspectionManager = new LiftInspectionManager();
            jobDocument = new JobDocument();
            techJob = job;
            jobNo = job.JobNo;
            GetSyncedData(job.JobNo);
        }

        /// <summary>
        /// Replaced by GetLocalData with the locally stored codes; it starts empty, so
        /// SelectedDocType can be read before loading.
        /// </summary>
        private List<DocumentCodeModel> _docCodes = new List<DocumentCodeModel>();

        public bool IsPackingSlips => SelectedDocType == TechDocCode.PackingSlip;

        /// <summary>
        /// Setting this also raises FileValidated, its negation, so both bindings stay in step.
        /// </summary>
        public bool FileSizeNotCorrect
        {
            get => _fileSizeNotCorrect;
            set
            {
                if (_fileSizeNotCorrect == value)
                    return;

                _fileSizeNotCorrect = value;
                NotifyPropertyChanged(nameof(FileValidated));
                NotifyPropertyChanged();
            }
        }

        public bool FileValidated => !FileSizeNotCorrect;

        public string JobNo => $"{Texts.JobNum}{jobNo}";

        /// <summary>
        /// List has no value equality, so Equals compares references, and any new list instance
        /// raises a notification even when its contents are the same.
        /// </summary>
        public List<string> CategoriesNames
        {
            get => _categoriesNames;
            set
            {
                if (Equals(CategoriesNames, value))
                    return;

                _categoriesNames = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Changing the category re-evaluates IsPackingSlips, SubmitEnabled and SelectedDocType,
        /// which all read this value.
        /// </summary>
        public string SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                if (string.Equals(_selectedCategory, value, StringComparison.Ordinal))
                    return;

                _selectedCategory = value;
                NotifyPropertyChanged(nameof(IsPackingSlips));
                NotifyPropertyChanged(nameof(SubmitEnabled));
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(SelectedDocType));
            }
        }

        /// <summary>
        /// The format, its text and SubmitEnabled all derive from the name, so they are raised
        /// here.
        /// </summary>
        public string FileName
        {
            get => _fileName;
            set
            {
                if (string.Equals(_fileName, value, StringComparison.Ordinal))
                    return;

                _fileName = value;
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
                if (string.Equals(_fileSize, value, StringComparison.Ordinal))
                    return;

                _fileSize = value;

                NotifyPropertyChanged();
            }
        }

        public string FilePath
        {
            get => _filePath;
            set
            {
                if (string.Equals(_filePath, value, StringComparison.Ordinal))
                    return;

                _filePath = value;

                NotifyPropertyChanged();
            }
        }

        public bool FileLoaded
        {
            get => _fileLoaded;
            set
            {
                if (_fileLoaded == value)
                    return;

                _fileLoaded = value;

                NotifyPropertyChanged();
            }
        }

        public string Comments
        {
            get => _comments;
            set
            {
                if (string.Equals(_comments, value, StringComparison.Ordinal))
                    return;

                _comments = value;
                NotifyPropertyChanged(nameof(SubmitEnabled));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// All three must be non-empty; the file size check is not part of this condition.
        /// </summary>
        public bool SubmitEnabled =>
            !string.IsNullOrEmpty(FileName) && !string.IsNullOrEmpty(Comments) &&
            !string.IsNullOrEmpty(SelectedCategory);

        public bool IsAppliedToJob
        {
            get => _isAppliedToJob;
            set
            {
                if (_isAppliedToJob == value)
                    return;

                _isAppliedToJob = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Fetches the document codes from the service with SqlDateTime.MinValue as the date
        /// argument and saves them to local storage; failures are reported and not rethrown.
        /// </summary>
        protected override async Task GetRemoteData(params object[] arg)
        {
            // IsBusy is set through InvokeOnMainThread because, after ConfigureAwait(false), the
            // rest of the method may run on a worker thread.
            InvokeOnMainThread(() => IsBusy = true);
            try
            {
                var list = await DependencyResolutionManager.Resolve<IMiscServiceClient>().GetDocCodes((DateTime)SqlDateTime.MinValue).ConfigureAwait(false);

                await StorageClient.SaveAll(list).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
            finally
            {
                InvokeOnMainThread(() => IsBusy = false);
            }
        }

        /// <summary>
        /// Reads only codes with IsAllowedToUpload from local storage and turns them into
        /// descriptions sorted by SequenceInJob.
        /// </summary>
        protected override async Task GetLocalData(params object[] arg)
        {
            var list = await
                StorageClient.Get<DocumentCodeModel>(x => x.IsAllowedToUpload).ConfigureAwait(false);
            _docCodes = list;
            // With the work order summary option on, the code with Id 3 is removed for residential
            // customers; otherwise the list is kept as loaded.
            if (Configuration.ClientOptions.IsWorkOrderSummaryEnabled)
            {
                if (techJob?.IsResidentialCustomer == true)
                {
                    _docCodes?.RemoveAll(x => x.Id == 3);
                }
            }
            var categories = _docCodes?.OrderBy(x => x.SequenceInJob).Select(c => c.Description).ToList() ??
                             new List<string>();
            // Assigned on the main thread because the awaited read used ConfigureAwait(false).
            InvokeOnMainThread(
                () => { CategoriesNames = categories; });
        }

        protected override bool ShouldStartSyncProgress => false;

        public ICommand SelectCommand => GetThrottledCommand(async () => { await SelectAsync(); });

        /// <summary>
        /// Clearing FileName turns SubmitEnabled off. FilePath and the Base64 content in
        /// jobDocument stay as they are until the next pick overwrites them.
        /// </summary>
        private void RemoveDocument()
        {
            FileName = string.Empty;
            FileSize = string.Empty;
            jobDocument.DocDescr = jobDocument.FileName = string.Empty;
            FileLoaded = false;
            FileSizeNotCorrect = false;
        }

        public ICommand CancelCommand => GetThrottledCommand(GoToJobListRoot);

        public ICommand RemoveDocumentCommand => GetThrottledCommand(RemoveDocument);

        public ICommand UploadCommand => GetThrottledCommand(async () => { await UploadCommandAsync(); });

        /// <summary>
        /// Stops with an alert if storage permission is not already granted. A cancelled picker
        /// returns null, which leaves the current file untouched.
        /// </summary>
        private async Task SelectAsync()
        {
            try
            {
                var permissionGranted = await CrossPermissionHelper.GetIsStoragePermissionAlreadyAllowedAsync();
                if (!permissionGranted)
                {
                    await PopupService.ShowAlert(Texts.SomePermissionsAreRequiredToSendFiles);
                    return;
                }

                var customFileType = GetFileTypeListForPicker();

                var file = await FilePicker.PickAsync(new PickOptions
                {
                    PickerTitle = Texts.UploadDocPickerTitle,
                    FileTypes = customFileType
                });

                if (file == null)
                    return;

                byte[] bytes;
                // The picked stream is copied into a memory stream so the same data can be saved
                // to a local file and turned into the byte array used for the size text, the
                // validation and the Base64 content.
                using (var ioStream = await file.OpenReadAsync())
                using (var fileStream = BinaryHelper.StreamToMemoryStream(ioStream))
                {
                    await FileHelper.SaveFileAsync(file.FileName, fileStream);

                    bytes = fileStream.ToArray();

                    FileName = file.FileName;
                    FilePath = FileHelper.GetFilePathFromRoot(file.FileName);
                    FileSize = FileHelper.GetFileSizeString(bytes.Length);
                    // An oversized file is still loaded and kept; only FileSizeNotCorrect and
                    // FileValidated report it.
                    FileSizeNotCorrect = !FileHelper.FileSizeValidation(bytes.Length, MaxFileSize);
                    FileLoaded = true;

                    // The picked name serves as both the description and the file name of the
                    // document.
                    jobDocument.DocDescr = jobDocument.FileName = file.FileName;
                    jobDocument.DocContentString = BinaryHelper.BytesToBase64String(bytes);
                }
            }
            catch (FormatException ex)
            {
                // A FormatException gets its own message, and every other exception shows a
                // generic one; both are reported.
                await PopupService.ShowAlert(Texts.FileCannotBeUploaded);
                ReportService.Report(ex);
            }
            catch (Exception ex)
            {
                await PopupService.ShowAlert(Texts.SomethingWentWrong);
                ReportService.Report(ex);
            }
        }

        /// <summary>
        /// Requires a category before anything else, then fills jobDocument with the comments, job
        /// number and sequence number and wraps it with the selected type.
        /// </summary>
        private async Task UploadCommandAsync()
        {
            if (string.IsNullOrEmpty(SelectedCategory))
            {
                await PopupService.ShowAlert(Texts.UploadDocPleaseSelectTypeAtFirst);
                return;
            }

            try
            {
                IsBusy = true;

                jobDocument.Comments = Comments;
                jobDocument.JobNo = jobNo;
                jobDocument.JobSeqNo = (int)techJob.seqNo;

                var document = new JobDocumentEntityLocal
                {
                    Model = jobDocument,
                    DocType = SelectedDocType,
                    JobNo = jobNo
                };

                // Packing slips are not posted here. The job and an EmailForJobDocLocal carrying
                // the file path, format text and wrapped document go to SendJobDocViewModel, and
                // the return still runs the finally block.
                if (IsPackingSlips)
                {
                    var packingSlipData = new EmailForJobDocLocal
                    {
                        ImagePath = FilePath,
                        ImageExt = FileFormatText,
                        Document = document,
                        Comment = Comments,
                        JobNo = jobNo,
                        IsAppliedToJob = IsAppliedToJob
                    };
                    await this.ShowViewModelAsync<SendJobDocViewModel>(new object[] { techJob, packingSlipData });
                    return;
                }

                // Posts with both the toast and the notification options; the result only gates
                // the FljCertificate branch below.
                var result = await DependencyResolutionManager.Resolve<IPostDataServiceClient>()
                    .PostObjectTask(document, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification);

                if (result && SelectedDocType == TechDocCode.FljCertificate)
                {
                    // Saves a JhaFormModel for this job, passing a predicate on job and employee
                    // number along with the form.
                    var form = new JhaFormModel() { JobNo = techJob.JobNo, EmpNo = techJob.EmpNo, SeqNo = techJob.seqNo };
                    await _db.Save(form, x => x.JobNo == form.JobNo && x.EmpNo == form.EmpNo);
                }
                // The LiftLog and FormSC branches run whatever the post result was, and both
                // decode the Base64 content back to bytes rather than rereading the picked file.
                if(SelectedDocType == TechDocCode.LiftLog)
                {
                    byte[] fileBytes = Convert.FromBase64String(document.Model.DocContentString);
                    // The local record links to the posted entity through document.Id and is saved
                    // before the file itself is written under its original name.
                    var liftDocModel = new LiftInspectionDocSqlModel()
                    {
                        ChangeDate = DateTime.Now,
                        JobNo = techJob.JobNo,
                        JobSeqNo = (int)techJob.seqNo,
                        FileName = document.Model.FileName,
                        RelatedLiftInspectionId = document.Id,
                        ChangeUser = App.empNo
                    };

                    await _liftInspectionManager.SaveLiftInspectionDocToLocalDb(liftDocModel);

                    await FileHelper.SaveFileAsync(document.Model.FileName, fileBytes);
                }
                if (SelectedDocType == TechDocCode.FormSC)
                {
                    byte[] fileBytes = Convert.FromBase64String(document.Model.DocContentString);

                    // Path.GetExtension keeps the leading dot, so "report.pdf" gives ".pdf".
                    string selectedDocExtension = Path.GetExtension(document.Model.FileName);

                    await _cocManager.SaveCocDocAsync(
                        jobNo,
                        document.Model.FileName,
                        selectedDocExtension,
                        fileBytes);
                }
            }
            catch (Exception e)
            {
                // Errors from any step, including navigation and local saves, are reported without
                // an alert from this method.
                ReportService.Report(e);
            }
            finally
            {
                // Runs after the packing-slip return as well, so IsBusy is cleared on every path.
                IsBusy = false;
                // Pop unless it's a "packing slip", which might require additional actions
                if (!IsPackingSlips)
                    await PopAsync();
            }
        }
    }
}
