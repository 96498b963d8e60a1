/*
 * Lists the image descriptions that belong to one chosen image category and sends the one the user
 * picks back to the previous page. The constructor starts the base class's sync through
 * GetSyncedData. GetLocalData reads the matching descriptions from local storage and publishes
 * them on the main thread. GetRemoteData fetches descriptions from the job service and writes them
 * to storage with ReinsertAll.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;

namespace TelnoTor.Mobile.MelleMex.ViewModels.SendImage
{
    internal class SelectImageDescriptionViewModel : JobStateBaseViewModel
    {
        #region Public properties

        public ImageCategoryUiModel SelectedImageCategory { get; }
        internal const string ActionTitle = "Select Image Description";
        private IEnumerable<ImageDescriptionUiModel> _imageDesctiptions;
        public IEnumerable<ImageDescriptionUiModel> ImageDescriptions
        {
            get => _imageDesctiptions;
            set
            {
                if (Equals(ImageDescriptions, value)) return;
                _imageDesctiptions = value;
                // ShouldStartSyncProgress is computed from this list, so bindings are told it may
                // have changed too.
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(ImageDescriptions));
            }
        }


        private ImageDescriptionUiModel _selectedImageDescription;
        public ImageDescriptionUiModel SelectedImageDescription
        {
            get => _selectedImageDescription;
            set
            {
                if (Equals(_selectedImageDescription, value)) return;

                // The pick is not kept: the field is cleared and announced, so the list shows no
                // selection and the same item can be picked again. The picked value goes back
                // under ActionTitle.
                _selectedImageDescription = null;
                NotifyPropertyChanged(nameof(SelectedImageDescription));
                Back(ActionTitle, value);
            }
        }

        #endregion

        public SelectImageDescriptionViewModel(ImageCategoryUiModel selectedImageCategory)
        {
            SelectedImageCategory = selectedImageCategory;
            GetSyncedData();
        }

        /// <summary>
        /// Null or empty lists give false; only a list with at least one item gives true.
        /// </summary>
        protected override bool ShouldStartSyncProgress => ImageDescriptions?.Any() == true;

        protected override async Task GetLocalData(params object[] arg)
        {
            // Only descriptions whose CategoryID equals the chosen category's are read. After
            // ConfigureAwait(false) the code may run off the UI thread, which is why the
            // assignment below is marshalled.
            var descriptions = await StorageClient.Get<ImageDescriptionModel>(el => el.CategoryID == SelectedImageCategory.CategoryID)
                    .ConfigureAwait(false);

            var uiModels = AutoMapper.Map<IEnumerable<ImageDescriptionUiModel>>(descriptions);

            InvokeOnMainThread(() =>
            {
                ImageDescriptions = uiModels;
            });
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            // No category is passed, so the service call is not limited to the chosen category.
            var imageCategories = await DependencyResolutionManager.Resolve<IJobServiceClient>().GetImageDescriptions()
                .ConfigureAwait(false);

            await StorageClient.ReinsertAll(imageCategories).ConfigureAwait(false);
        }
    }
}
