/*
 * Manages a screen where a technician picks photos for a job, tags each with a category,
 * description and comments, and uploads them. All photos live in ImagesSource, an observable list
 * that also holds a trailing "add image" template item. Single-select mode edits the chosen photo
 * in place. Multi-select mode edits a blank draft in SelectedImage and copies it onto every
 * selected photo on submit. Sending strips the template, posts each photo in turn, then empties
 * the list through ReleaseResources. GetLocalData and GetRemoteData supply the category list.
 */
using Autofac;
using AutoMapper;
using Plugin.Media;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Models.UI.SendImage;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.IO;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.SendImage
{
    public class SendImageViewModel : BaseViewModel
    {
        /// <summary>
        /// Key passed to GetOnClosePageAction when the description picker opens, so that the switch
        /// there can return the matching close callback.
        /// </summary>
        private const string SelectImageDescriptionActionName = "Select Image Description";

        /// <summary>
        /// Assigned only as the out value of int.TryParse inside JobNoIsValid, so it holds a usable
        /// number only after that property has been read; a failed parse leaves 0.
        /// </summary>
        private int _jobNo;
        private string _jobNoString;
        private bool _isGalleryScrolling;
        private bool _isMultiSelectEnabled;
        private IEnumerable<ImageCategoryUiModel> _categories;
        private StringImageSource _selectedImage;
        private bool _shouldEnterJobNo;
        private ICommand _addImageCommand;
        private ICommand _selectImageCommand;
        private ICommand _enableMultiSelectCommand;
        private ICommand _disableMultiSelectCommand;
        private ICommand _submitMultiSelectCommand;
        private ICommand _deleteImagesCommand;
        private ICommand _sendImagesCommand;
        private ICommand _selectImageDescriptionCommand;
        private ICommand _addEditCommentsCommand;
        /// <summary>
        /// 1572864 is 1.5 × 1024 × 1024; it is passed to IImageService.LoadImage as its size
        /// argument when a photo is picked.
        /// </summary>
        private long maxPictureSize = 1572864L;
        /// <summary>
        /// Starts with the single template item, so the list is never empty until ReleaseResources
        /// runs; IsValid's Any() check therefore passes even before any photo is added.
        /// </summary>
        private ObservableCollection<object> _imagesSource = new ObservableCollection<object>
        {
            new AddImageTemplateModel{TemplateText = Texts.AddImageSelectImage}
        };

        /// <summary>
        /// A null job means the screen was opened without a job: a blank TechJobModel is used and
        /// the job-number entry is shown. Otherwise the number comes from the job and passes
        /// through the JobNoString cleaning.
        /// </summary>
        public SendImageViewModel(TechJobModel job) : base()
        {
            if (job == null)
            {
                techJob = new TechJobModel();
                ShouldEnterJobNo = true;
            }
            else
            {
                techJob = job;
                JobNoString = techJob.JobNo.ToString();
            }

            // Runs from the constructor, so category loading starts as soon as the view model
            // exists.
            GetSyncedData();
        }

        #region Properties

        public virtual string Title => Texts.AddImageTitle;
        /// <summary>
        /// Falls back to 0 when techJob is null, although the constructor always sets it.
        /// </summary>
        public virtual string PageHeader => string.Format(Texts.JobNo, techJob?.JobNo ?? 0);

        /// <summary>
        /// While the gallery scrolls, the select and multi-select handlers return early; the setter
        /// also raises change events for those command properties so bindings re-read them.
        /// </summary>
        public bool IsGalleryScrolling
        {
            get => _isGalleryScrolling;
            set
            {
                if (_isGalleryScrolling == value)
                    return;

                _isGalleryScrolling = value;
                NotifyPropertyChanged(nameof(SelectImageCommand));
                NotifyPropertyChanged(nameof(EnableMultiSelectCommand));
                NotifyPropertyChanged(nameof(DisableMultiSelectCommand));
                NotifyPropertyChanged();
            }
        }
        public bool IsMultiSelectEnabled
        {
            get => _isMultiSelectEnabled;
            set
            {
                if (_isMultiSelectEnabled == value)
                    return;

                _isMultiSelectEnabled = value;
                NotifyPropertyChanged(nameof(IsShowAttention));
                NotifyPropertyChanged(nameof(SelectImageCommand));
                NotifyPropertyChanged(nameof(EnableMultiSelectCommand));
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Change events for the derived properties fire only when the whole collection is
        /// replaced; in-place Insert and Remove elsewhere do not reach this setter, which is why
        /// those handlers raise IsValid and the other events themselves.
        /// </summary>
        public ObservableCollection<object> ImagesSource
        {
            get => _imagesSource;
            set
            {
                if (Equals(ImagesSource, value))
                    return;

                _imagesSource = value;
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(IsImagesFieldsIsValid));
                NotifyPropertyChanged(nameof(IsImagesSelected));
                NotifyPropertyChanged(nameof(IsShowAttention));
                NotifyPropertyChanged(nameof(SelectedImagesCount));
                NotifyPropertyChanged(nameof(SelectImageCommand));
                NotifyPropertyChanged(nameof(EnableMultiSelectCommand));
                NotifyPropertyChanged(nameof(DisableMultiSelectCommand));
                NotifyPropertyChanged(nameof(SubmitMultiSelectCommand));
                NotifyPropertyChanged();
            }
        }

        public override bool IsValid
        {
            get
            {
                // Any() is satisfied by the template item alone, so the real image check is
                // IsImagesFieldsIsValid, which needs at least one photo with all fields valid.
                return ImagesSource != null && ImagesSource.Any() &&
                       !IsBusy &&
                       JobNoIsValid &&
                       IsImagesFieldsIsValid;
            }
        }
        /// <summary>
        /// True only when the photo or draft being edited has a category name, a description text
        /// and comments, all non-empty.
        /// </summary>
        public bool IsCurrentFieldsValid
        {
            get
            {
                return !string.IsNullOrEmpty(SelectedImage?.Category?.Name) &&
                       !string.IsNullOrEmpty(SelectedImage?.Description?.Description) &&
                       !string.IsNullOrEmpty(SelectedImage?.Comments);
            }
        }
        // If all current images are valid by fields: not empty
        public bool IsImagesFieldsIsValid
        {
            // With no photos the first Any() is false, so an empty gallery is never valid.
            get
            {
                return ImagesSource.Any(x => x is StringImageSource) &&
                       !ImagesSource.Any(x => x is StringImageSource a && !a.IsValidFields);
            }
        }
        public bool IsImagesSelected
        {
            get => ImagesSource.Any(x => x is StringImageSource { IsSelected: true });
        }
        /// <summary>
        /// Warns that submitting the draft would overwrite data: in multi-select mode, a selected
        /// photo has a non-empty field that differs from the draft. Example: selected photo
        /// category "A", draft category "B" gives true; a photo with an empty category does not
        /// count.
        /// </summary>
        public bool IsShowAttention
        {
            get
            {
                return IsMultiSelectEnabled &&
                       ImagesSource.Any(x => x is StringImageSource { IsSelected: true } a &&
                                             (!string.IsNullOrEmpty(a.Description?.Description) && a.Description?.Description != SelectedImage?.Description?.Description ||
                                              !string.IsNullOrEmpty(a.Category?.Name) && a.Category?.Name != SelectedImage?.Category?.Name ||
                                              !string.IsNullOrEmpty(a.Comments) && a.Comments != SelectedImage?.Comments));
            }
        }
        /// <summary>
        /// Shows Edit once the edited photo has comments, Add otherwise.
        /// </summary>
        public string AddEditCommentsButtonTitle => CommentIsValid ? Texts.ButtonEditUppercase : Texts.ButtonAddUppercase;

        /// <summary>
        /// The setter also notifies ShouldStartSyncProgress, which is true once the list has any
        /// item.
        /// </summary>
        public IEnumerable<ImageCategoryUiModel> Categories
        {
            get => _categories;
            set
            {
                if (Equals(Categories, value))
                    return;

                _categories = value;
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(Categories));
            }
        }
        /// <summary>
        /// In single mode this is the real photo being edited; in multi-select mode it is a blank
        /// draft made by OnEnableMultiSelect; null when nothing is being edited.
        /// </summary>
        public StringImageSource SelectedImage
        {
            get => _selectedImage;
            set
            {
                if (Equals(_selectedImage, value))
                    return;

                _selectedImage = value;
                NotifyPropertyChanged(nameof(IsCurrentFieldsValid));
                NotifyPropertyChanged(nameof(IsShowAttention));
                NotifyPropertyChanged(nameof(CommentIsValid));
                NotifyPropertyChanged(nameof(AddEditCommentsButtonTitle));
                NotifyPropertyChanged(nameof(SubmitMultiSelectCommand));
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Counts only selected photos; the template item is skipped by the type pattern.
        /// </summary>
        public int SelectedImagesCount => ImagesSource.Count(x => x is StringImageSource { IsSelected: true });
        public bool CommentIsValid => !string.IsNullOrEmpty(SelectedImage?.Comments);

        #endregion

        #region Entered job num
        /// <summary>
        /// A null value is ignored. The equality check compares the raw input with the stored
        /// cleaned text, so input containing separators is cleaned again on each set.
        /// </summary>
        public string JobNoString
        {
            get => _jobNoString;
            set
            {
                if (string.Equals(_jobNoString, value, StringComparison.Ordinal)) return;
                if (value == null) return;

                // Strips '-', ';', ',', '.' and spaces, so "12 345-6" is stored as "123456".
                _jobNoString = Regex.Replace(value, "[-;,. ]", string.Empty, RegexOptions.Compiled);
                NotifyPropertyChanged(nameof(JobNoIsValid));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(JobNoString));
            }
        }
        /// <summary>
        /// Reading this property also fills _jobNo, which PrepareImageAsync uses. "0" or text that
        /// fails to parse gives false.
        /// </summary>
        public bool JobNoIsValid => !string.IsNullOrEmpty(JobNoString) && int.TryParse(JobNoString, out _jobNo) && _jobNo > 0;
        public bool ShouldEnterJobNo
        {
            get => _shouldEnterJobNo;
            set
            {
                if (_shouldEnterJobNo == value)
                    return;

                _shouldEnterJobNo = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region Command Initalization
        /// <summary>
        /// Each command is built on first access and cached in its field, so later reads return the
        /// same instance.
        /// </summary>
        public ICommand AddImageCommand => _addImageCommand ?? (_addImageCommand = GetThrottledCommand(OnAddImage));
        public ICommand SelectImageCommand => _selectImageCommand ?? (_selectImageCommand = GetThrottledCommand<StringImageSource>(OnSelectImage));
        public ICommand EnableMultiSelectCommand => _enableMultiSelectCommand ?? (_enableMultiSelectCommand = GetThrottledCommand<StringImageSource>(OnEnableMultiSelect));
        public ICommand DisableMultiSelectCommand => _disableMultiSelectCommand ?? (_disableMultiSelectCommand = GetThrottledCommand(OnDisableMultiSelect));
        public ICommand SubmitMultiSelectCommand => _submitMultiSelectCommand ?? (_submitMultiSelectCommand = GetThrottledCommand(OnSubmitMultiSelect));
        public ICommand DeleteImagesCommand => _deleteImagesCommand ?? (_deleteImagesCommand = GetThrottledCommand(OnDeleteImage));
        public ICommand SendImagesCommand => _sendImagesCommand ?? (_sendImagesCommand = GetThrottledCommand(OnSendImage));
        public ICommand SelectImageDescriptionCommand => _selectImageDescriptionCommand ?? (_selectImageDescriptionCommand = GetThrottledCommand(OnSelectImageDescription));
        /// <summary>
        /// Opens the comment page with the current comments; the ImageCommentViewModel branch of
        /// GetOnClosePageAction writes the result back.
        /// </summary>
        public ICommand AddEditCommentsCommand => _addEditCommentsCommand ?? (_addEditCommentsCommand = GetThrottledCommand(async () =>
        {
            await ShowModalNavViewModelAsync<ImageCommentViewModel>(GetOnClosePageAction(nameof(ImageCommentViewModel), techJob), techJob, SelectedImage?.Comments);
        }));

        #endregion

        #region Navigation

        /// <summary>
        /// Builds the callback run when a modal page closes; args carries the page's result.
        /// </summary>
        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            switch (actionName)
            {
                case SelectImageDescriptionActionName:
                {
                    // The description is stored only when the first argument is an
                    // ImageDescriptionUiModel, but validity is re-notified even when the picker
                    // closes without a choice.
                    return new Action<object[]>((args) =>
                    {
                        if ((args?.FirstOrDefault() is ImageDescriptionUiModel desc))
                        {
                            SelectedImage.Description = desc;
                        }

                        NotifyPropertyChanged(nameof(IsCurrentFieldsValid));
                        NotifyPropertyChanged(nameof(IsValid));
                    });
                }
                // A comment is stored only when the first argument is a string, and notifications
                // are raised only in that case.
                case nameof(ImageCommentViewModel):
                    {
                        return new Action<object[]>((args) =>
                        {
                            if ((args?.FirstOrDefault() is string comment))
                            {
                                SelectedImage.Comments = comment;

                                NotifyPropertyChanged(nameof(SelectedImage));
                                NotifyPropertyChanged(nameof(AddEditCommentsButtonTitle));
                                NotifyPropertyChanged(nameof(IsCurrentFieldsValid));
                                NotifyPropertyChanged(nameof(IsValid));
                            }
                        });
                    }
                // Any other action name is handled by the base class.
                default:
                    return base.GetOnClosePageAction(actionName, job);
            }
        }
        #endregion

        #region Base overrides

        /// <summary>
        /// Empties the whole list, template included, clearing each photo's image data before it is
        /// removed. An exception stops the loop and is reported, so some items may remain.
        /// </summary>
        protected override void ReleaseResources()
        {
            try
            {
                while (ImagesSource.Any())
                {
                    if (ImagesSource[0] is StringImageSource image)
                        image.Clear();
                    // The slot is set to null before removal, so the list drops its reference to
                    // the photo before the item leaves it.
                    ImagesSource[0] = null;
                    ImagesSource.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                ReportService.Report(ex, null);
            }
        }

        /// <summary>
        /// Builds the upload entity for one photo. The job number comes from _jobNo, filled when
        /// JobNoIsValid was last read, and the sequence number from techJob. Comments join
        /// category, description and comments as "category : description - comments", using each
        /// object's string form.
        /// </summary>
        protected virtual async Task<LocallyStoredEntity> PrepareImageAsync(StringImageSource source)
        {
            JobDocument jobImage = new JobDocument
            {
                JobNo = _jobNo,
                JobSeqNo = (int)techJob?.seqNo,
                FileName = source.FileName,
                Comments = $"{source.Category} : {source.Description} - {source.Comments}",
                DocContentString = source.ImageAsString,
                DocChangeDate = TimeHelper.ToTransferDateTimeString(DateTime.Now)
            };
            // The entity wraps the document with the same job number and the image document type.
            return await Task.Run(() => new JobDocumentEntityLocal
            {
                Model = jobImage,
                JobNo = _jobNo,
                DocType = TechDocCode.Image
            });
        }

        /// <summary>
        /// Runs after each photo is posted; here it does nothing.
        /// </summary>
        protected virtual Task PostSendActionAsync()
        {// Empty: will be overridden for some children
            return Task.CompletedTask;
        }

        #endregion

        #region BaseListViewModel overrides

        /// <summary>
        /// Sync progress starts only once categories are loaded and non-empty.
        /// </summary>
        protected override bool ShouldStartSyncProgress => Categories?.Any() == true;

        /// <summary>
        /// Reads stored categories and maps them to UI models.
        /// </summary>
        protected override async Task GetLocalData(params object[] arg)
        {
            List<ImageCategoryModel> categoriesStorage = await StorageClient.Get<ImageCategoryModel>().ConfigureAwait(false);

            var categories = AutoMapper.Map<IEnumerable<ImageCategoryUiModel>>(categoriesStorage);

            // ConfigureAwait(false) can resume off the UI thread, so the bound Categories property
            // is set on the main thread.
            InvokeOnMainThread(() =>
            {
                Categories = categories;
            });
        }

        /// <summary>
        /// Fetches categories from the job service and replaces the stored set. It does not update
        /// Categories itself; that happens when GetLocalData reads storage.
        /// </summary>
        protected override async Task GetRemoteData(params object[] arg)
        {
            List<ImageCategoryModel> categoriesFromXtreme = await DependencyResolutionManager.Resolve<IJobServiceClient>().GetImageCategories().ConfigureAwait(false);
            await StorageClient.ReinsertAll(categoriesFromXtreme).ConfigureAwait(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds photos from file paths, reading each file into base64, with the same template
        /// handling as OnAddImage.
        /// </summary>
        private void AddMultipleImagesToDataSource(List<string> imageUrls)
        {
            // Only the initial template, which still sits first, is replaced by one with the "add"
            // image at the end; later calls find a photo first, get null from the cast, and skip
            // this.
            var addImageTemplate = ImagesSource.First() as AddImageTemplateModel;
            if (addImageTemplate != null)
            {
                ImagesSource.Remove(addImageTemplate);

                ImagesSource.Add(new AddImageTemplateModel { TemplateImage = "add" });
            }

            foreach (var imagePath in imageUrls)
            {
                string base64string = BinaryHelper.GetBase64FromPath(imagePath);
                var fileName = System.IO.Path.GetFileName(imagePath);
                // Inserting at Count - 1 keeps the template as the last item, so photos stay in
                // the order added.
                ImagesSource.Insert(ImagesSource.Count - 1, new StringImageSource(imagePath, base64string, fileName));
            }
        }

        /// <summary>
        /// A description can only be chosen after a category, because the picker is given the
        /// category to list descriptions for.
        /// </summary>
        private async void OnSelectImageDescription()
        {
            if (SelectedImage?.Category == null)
            {
                await PopupService.ShowAlert(Texts.AddImagePleaseSelectCategoryAtFirst);
            }
            else
            {
               await ShowModalNavViewModelAsync<SelectImageDescriptionViewModel>(GetOnClosePageAction(SelectImageDescriptionActionName, techJob), SelectedImage.Category) ;
            }
        }

        /// <summary>
        /// Uploads every photo in list order and then clears the list in finally, whether or not
        /// the posts succeeded; errors are reported, not thrown.
        /// </summary>
        protected async Task SendImagesAsync()
        {
            try
            {
                IsBusy = true;

                var dataClient = DependencyResolutionManager.Resolve<IPostDataServiceClient>();

                // Clear is required: SendImageViewModel is inherited as different pages with the same ViewModel
                ImagesSource.Where(x => !(x is StringImageSource)).ToList().ForEach(y => ImagesSource.Remove(y));

                // statuses has one slot per photo after the template removal, holding each post
                // result by index.
                var statuses = new bool[ImagesSource.Count];
                for (var i = 0; i < ImagesSource.Count; i++)
                {
                    // After the filter above, every item should be a photo; a leftover item is
                    // reported and skipped.
                    if (!(ImagesSource[i] is StringImageSource stringImage))
                    {
                        ReportService.Report(new Exception("For some reason image template wasn't removed from source list"), null);
                        continue;
                    }

                    // Photos are prepared and posted one at a time; each post asks for toast and
                    // notification feedback.
                    statuses[i] = await dataClient
                        .PostObjectTask(await PrepareImageAsync(stringImage), PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification);

                    await PostSendActionAsync();
                }
            }
            catch (Exception e)
            {
                ReportService.Report(e, null);
            }
            finally
            {
                // IsBusy is reset before resources are released, and both run even when a post
                // throws.
                IsBusy = false;

                ReleaseResources();
            }
        }

        /// <summary>
        /// Because SendImagesAsync catches its own errors, the page always navigates back after a
        /// send attempt.
        /// </summary>
        protected virtual async void OnSendImage()
        {
            await SendImagesAsync();
            
            await InvokeOnMainThreadAsync(BackAsync);
        }
        
        #endregion

        #region Multiselect handlers

        /// <summary>
        /// Selection taps are ignored while the gallery scrolls.
        /// </summary>
        private void OnSelectImage(StringImageSource selectedImage)
        {
            if(IsGalleryScrolling)
                return;

            if (!IsMultiSelectEnabled) // If it's single mode disable all other selected images
            {
                foreach (object item in ImagesSource)
                {
                    if (item is StringImageSource image && image.IsSelected && image != selectedImage)
                    {
                        image.IsSelected = false;
                    }
                }
            }

            // Toggles the tapped photo, so tapping the selected photo in single mode deselects it.
            selectedImage.IsSelected = !selectedImage.IsSelected;

            // In single mode the selected photo becomes the edit target, or null if it was just
            // deselected; in multi-select mode the draft stays and only the count and warning are
            // refreshed.
            if (!IsMultiSelectEnabled)
            {
                SelectedImage = selectedImage.IsSelected ? selectedImage : null;
            }
            else
            {
                NotifyPropertyChanged(nameof(SelectedImagesCount));
                NotifyPropertyChanged(nameof(IsShowAttention));
            }
            NotifyPropertyChanged(nameof(IsImagesSelected));
        }

        /// <summary>
        /// Does nothing while scrolling or when multi-select is already on. Entering the mode
        /// clears all selections and starts a blank draft for the shared values.
        /// </summary>
        private void OnEnableMultiSelect(StringImageSource image)
        {
            if(IsGalleryScrolling || IsMultiSelectEnabled)
                return;

            IsMultiSelectEnabled = true;

            // Disselect all previous
            foreach (object item in ImagesSource)
            {
                if (item is StringImageSource i && i.IsSelected)
                {
                    i.IsSelected = false;
                }
            }
            SelectedImage = new StringImageSource();

            NotifyPropertyChanged(nameof(SelectedImagesCount));
            NotifyPropertyChanged(nameof(IsShowAttention));
        }

        /// <summary>
        /// Leaves multi-select without applying the draft: selections are cleared and the draft is
        /// dropped.
        /// </summary>
        private void OnDisableMultiSelect()
        {
            if(IsGalleryScrolling)
                return;

            foreach (object item in ImagesSource)
            {
                if (item is StringImageSource i && i.IsSelected)
                {
                    i.IsSelected = false;
                }
            }

            IsMultiSelectEnabled = false;
            SelectedImage = null;

            NotifyPropertyChanged(nameof(IsImagesSelected));
            NotifyPropertyChanged(nameof(IsShowAttention));
        }

        /// <summary>
        /// Copies the draft's description, category and comments onto each selected photo and
        /// deselects it. The copy must run before SelectedImage is set to null, since the loop
        /// reads from it.
        /// </summary>
        private void OnSubmitMultiSelect()
        {
            // Apply all values to all selected images
            foreach (object item in ImagesSource)
            {
                if (item is StringImageSource i && i.IsSelected)
                {
                    i.IsSelected = false;
                    i.Description = SelectedImage.Description;
                    i.Category = SelectedImage.Category;
                    i.Comments = SelectedImage.Comments;
                }
            }

            SelectedImage  = null;
            IsMultiSelectEnabled = false;
            
            NotifyPropertyChanged(nameof(IsValid));
            NotifyPropertyChanged(nameof(IsImagesSelected));
            NotifyPropertyChanged(nameof(IsShowAttention));
        }

        /// <summary>
        /// Deletes all selected photos after a yes/no confirmation; answering no leaves everything
        /// unchanged.
        /// </summary>
        private async void OnDeleteImage()
        {
            var answer = await PopupService.ShowDialogYesNo("Do you want delete selected images?");
            if (!answer)
                return;

            // The matches are copied to a list first because removing items while enumerating the
            // ObservableCollection would throw.
            var toDelete = ImagesSource
                .Where(item => item is StringImageSource { IsSelected: true })
                .ToList();
            foreach (StringImageSource i in toDelete)
            {
                i.Clear(); // Release the memory of images

                ImagesSource.Remove(i);
            }

            IsMultiSelectEnabled = false;
            
            NotifyPropertyChanged(nameof(IsImagesSelected));
            NotifyPropertyChanged(nameof(IsValid));
        }

        #endregion

        /// <summary>
        /// Lets the user pick one photo, loads it through IImageService with the size limit,
        /// encodes it as base64 and inserts it before the trailing template. Errors are reported,
        /// and IsBusy is reset in every case.
        /// </summary>
        private async void OnAddImage()
        {
            IsBusy = true;

            try
            {
                // On platforms without photo picking nothing is added, and the method still
                // reaches the IsValid notification.
                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    // The media file is disposed when the block ends; only its path and file name
                    // are kept.
                    using (var mediaFile = await CrossMedia.Current.PickPhotoAsync())
                    {
                        if (mediaFile != null)
                        {
                            // Load via MediaFile into memory stream
                            MemoryStream stream = await DependencyService.Get<IImageService>()
                                .LoadImage(mediaFile.Path, maxPictureSize);

                            // A null stream means the image could not be loaded, and nothing is
                            // added.
                            if (stream != null)
                            {
                                stream.Position = 0;

                                var base64string = BinaryHelper.BytesToBase64String(stream.ToArray());

                                // Same template swap as in AddMultipleImagesToDataSource: the
                                // initial template is replaced once by an "add" template at the
                                // end.
                                var addImageTemplate = ImagesSource.First() as AddImageTemplateModel;
                                if (addImageTemplate != null)
                                {
                                    ImagesSource.Remove(addImageTemplate);

                                    ImagesSource.Add(new AddImageTemplateModel { TemplateImage = "add" });
                                }

                                // The new photo keeps both the stream and its base64 text, and
                                // takes its file name from the picked path.
                                ImagesSource.Insert(ImagesSource.Count - 1, new StringImageSource(stream, base64string, Path.GetFileName(mediaFile.Path)));
                                base64string = null;
                                stream = null;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ReportService.Report(e, null);
            }
            finally
            {
                IsBusy = false;
            }

            // The list changed in place, so the collection setter's notifications did not fire and
            // IsValid must be raised here.
            NotifyPropertyChanged(nameof(IsValid));
        }
    }
}
