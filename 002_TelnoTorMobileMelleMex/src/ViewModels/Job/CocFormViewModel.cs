/*
 * Runs a job's form screen. It loads the stored form and a grouped checklist, tracks the
 * technician's answers, checks them, and then either hands the form on or sends it.
 * InitializeAsync passes its arguments to the base GetSyncedDataAsync. The overrides here ask the
 * manager for the form by job number and read it back from the database. They then set CocForm,
 * the three checkbox groups and the customer names on the main thread. NextAsync validates and
 * copies the answers into CocForm, then opens the survey or switches to submit mode. SubmitAsync
 * adds the signature and printed name before emailing or sending. Setters raise notifications for
 * computed properties such as IsValid so that bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Collections;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.Job.Coc;
using Task = System.Threading.Tasks.Task;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TechPortal.Common.Enums;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    public class CocFormViewModel : CocFormBaseViewModel, IInitializable
    {
        #region -- Private fields --

        /// <summary>
        /// Resolved once in the constructor. It is used for the remote fetch, the database read and
        /// the direct send.
        /// </summary>
        private readonly ICocManager _cocManager;

        /// <summary>
        /// Created lazily on the first read of its command property, then cached.
        /// </summary>
        private ICommand _openFamiliarizationPeriodInfoCommand;
        private ICommand _openTermsAndConditionsInfoCommand;

        /// <summary>
        /// Holds the technician's answer, where null means not yet answered. For a submitted form
        /// with no local answer, the getter falls back to the stored form value.
        /// </summary>
        private bool? _chargesCollectedValue;
        /// <summary>
        /// Holds the local survey choice, where null means not yet chosen. For a submitted form,
        /// the getter derives the value from the stored form instead.
        /// </summary>
        private bool? _isSurvey;

        #endregion

        #region -- Public properties --

        protected override bool ShouldStartSyncProgress => true;

        /// <summary>
        /// Hides the base property so that swapping the form also refreshes the values that read
        /// it: charges, preview completion, IsSurvey and IsValid.
        /// </summary>
        public new CocFormSqlModel CocForm
        {
            get => base.CocForm;
            set
            {
                if (Equals(CocForm, value))
                {
                    return;
                }

                base.CocForm = value;
                NotifyPropertyChanged($"{nameof(ChargesCollectedValue)}");
                NotifyPropertyChanged($"{nameof(IsPreviewModeCompleted)}");
                NotifyPropertyChanged($"{nameof(IsValid)}");
                NotifyPropertyChanged($"{nameof(IsSurvey)}");
                NotifyPropertyChanged($"{nameof(CocForm)}");
            }
        }

        /// <summary>
        /// Only replacing a whole collection triggers these notifications. Checking an item inside
        /// a collection does not go through this setter.
        /// </summary>
        private ObservableCollectionEx<CocFormListItemUiModel> mainCheckboxItems;
        public ObservableCollectionEx<CocFormListItemUiModel> MainCheckboxItems
        {
            get => mainCheckboxItems;
            set
            {
                if (Equals(MainCheckboxItems, value))
                {
                    return;
                }

                mainCheckboxItems = value;
                NotifyPropertyChanged($"{nameof(IsAnyRequiredCheboxesAndNotChecked)}");
                NotifyPropertyChanged($"{nameof(IsValid)}");
                NotifyPropertyChanged($"{nameof(MainCheckboxItems)}");
            }
        }

        private ObservableCollectionEx<CocFormListItemUiModel> familiarizationPeriodCheckboxItems;
        public ObservableCollectionEx<CocFormListItemUiModel> FamiliarizationPeriodCheckboxItems
        {
            get => familiarizationPeriodCheckboxItems;
            set
            {
                if (Equals(FamiliarizationPeriodCheckboxItems, value))
                {
                    return;
                }

                familiarizationPeriodCheckboxItems = value;
                NotifyPropertyChanged($"{nameof(IsAnyRequiredCheboxesAndNotChecked)}");
                NotifyPropertyChanged($"{nameof(IsValid)}");
                NotifyPropertyChanged($"{nameof(FamiliarizationPeriodCheckboxItems)}");
            }
        }

        private ObservableCollectionEx<CocFormListItemUiModel> termsAndConditionsCheckboxItems;
        public ObservableCollectionEx<CocFormListItemUiModel> TermsAndConditionsCheckboxItems
        {
            get => termsAndConditionsCheckboxItems;
            set
            {
                if (Equals(TermsAndConditionsCheckboxItems, value))
                {
                    return;
                }

                termsAndConditionsCheckboxItems = value;
                NotifyPropertyChanged($"{nameof(IsAnyRequiredCheboxesAndNotChecked)}");
                NotifyPropertyChanged($"{nameof(IsValid)}");
                NotifyPropertyChanged($"{nameof(TermsAndConditionsCheckboxItems)}");
            }
        }

        /// <summary>
        /// Shows the add-new text while CustomerModeSelect is true, which is its value after the
        /// constructor, and the pick text otherwise.
        /// </summary>
        public string AddNewCustomerButtonTitle => CustomerModeSelect ? Texts.CocAddNew : Texts.CocPick;

        /// <summary>
        /// Counts the fallback from a submitted form too, so a submitted form with a stored charges
        /// value is complete without any user input.
        /// </summary>
        public bool IsPreviewModeCompleted => ChargesCollectedValue.HasValue;

        public bool? ChargesCollectedValue
        {
            get
            {
                // For example, a submitted form stores true and the user has not answered, so this
                // returns true. Once the user picks false, the local false wins.
                if (IsCocSubmitted && !_chargesCollectedValue.HasValue)
                {
                    return CocForm.ChargesCollectedValue;
                }

                return _chargesCollectedValue;
            }
            set
            {
                // Compares against the getter's result, fallback included. Setting the value the
                // fallback already shows therefore stores nothing and raises nothing.
                if (Equals(ChargesCollectedValue, value))
                {
                    return;
                }

                _chargesCollectedValue = value;
                NotifyPropertyChanged($"{nameof(IsPreviewModeCompleted)}");
                NotifyPropertyChanged($"{nameof(IsValid)}");
                NotifyPropertyChanged($"{nameof(ChargesCollectedValue)}");
            }
        }

        private bool btnNextIsVisible;
        public bool BtnNextIsVisible
        {
            get => btnNextIsVisible;
            set
            {
                if (btnNextIsVisible == value)
                {
                    return;
                }
                btnNextIsVisible = value;
                NotifyPropertyChanged(nameof(BtnNextIsVisible));
            }
        }

        private string customerPrintedName;
        public string CustomerPrintedName
        {
            get => customerPrintedName;
            set
            {
                // Ordinal comparison, so a change in letter case counts as a new value and raises
                // a notification.
                if (string.Equals(customerPrintedName, value, StringComparison.Ordinal))
                {
                    return;
                }

                customerPrintedName = value;
                NotifyPropertyChanged($"{nameof(CustomerPrintedName)}");
            }
        }

        private bool isSubmitMode;
        public bool IsSubmitMode
        {
            get => isSubmitMode;
            set
            {
                if (isSubmitMode == value)
                {
                    return;
                }

                isSubmitMode = value;
                NotifyPropertyChanged(nameof(IsSubmitMode));
            }
        }

        private bool isSelectMode;
        public bool IsSelectMode
        {
            get => isSelectMode;
            set
            {
                if (isSelectMode == value)
                {
                    return;
                }

                isSelectMode = value;
                NotifyPropertyChanged(nameof(IsSelectMode));
            }
        }

        private bool submitEnabled;
        public bool SubmitEnabled
        {
            get => submitEnabled;
            set
            {
                if (submitEnabled == value)
                {
                    return;
                }

                submitEnabled = value;
                NotifyPropertyChanged(nameof(SubmitEnabled));
            }
        }

        private bool customerModeSelect;
        public bool CustomerModeSelect
        {
            get => customerModeSelect;
            set
            {
                if (customerModeSelect == value)
                {
                    return;
                }

                customerModeSelect = value;

                NotifyPropertyChanged(nameof(AddNewCustomerButtonTitle));
                NotifyPropertyChanged(nameof(CustomerModeSelect));
            }
        }

        public bool? IsSurvey
        {
            get
            {
                // A submitted form counts as a survey when it has a satisfaction rating. With no
                // form loaded this returns false rather than null.
                if (IsCocSubmitted && !_isSurvey.HasValue)
                {
                    return CocForm?.RateSatisfaction != null;
                }

                return _isSurvey;
            }
            set
            {
                // As with charges, the comparison uses the fallback-aware getter, not the raw
                // field.
                if (Equals(IsSurvey, value))
                {
                    return;
                }

                _isSurvey = value;

                NotifyPropertyChanged($"{nameof(IsValid)}");
                NotifyPropertyChanged($"{nameof(IsSurvey)}");
            }
        }

        private bool isSignatureBlank;
        public bool IsSignatureBlank
        {
            get => isSignatureBlank;
            set
            {
                if (isSignatureBlank == value)
                {
                    return;
                }
                isSignatureBlank = value;
                NotifyPropertyChanged(nameof(IsSignatureBlank));
            }
        }

        private string customerSignature;
        public string CustomerSignature
        {
            get => customerSignature;
            set
            {
                if (string.Equals(customerSignature, value, StringComparison.Ordinal))
                {
                    return;
                }
                customerSignature = value;

                NotifyPropertyChanged($"{nameof(CustomerSignature)}");
            }
        }

        /// <summary>
        /// A group that was never loaded is null and counts as having nothing missing. This
        /// happens, for example, for customers who are not residential.
        /// </summary>
        public bool IsAnyRequiredCheboxesAndNotChecked
        {
            get
            {
                if (MainCheckboxItems?.Any(x => x.IsRequiredAndNotChecked) ?? false)
                {
                    return true;
                }
                if (FamiliarizationPeriodCheckboxItems?.Any(x => x.IsRequiredAndNotChecked) ?? false)
                {
                    return true;
                }
                if (TermsAndConditionsCheckboxItems?.Any(x => x.IsRequiredAndNotChecked) ?? false)
                {
                    return true;
                }
                return false;
            }
        }

        public override bool IsValid
        {
            get
            {
                // Both answers are always required. The required checkboxes only matter with the
                // summary section enabled. For example, charges false, survey true and section
                // disabled is valid even with required items unchecked.
                return ChargesCollectedValue.HasValue &&
                        IsSurvey.HasValue &&
                        (!IsWorkOrderSummarySectionEnabled || !IsAnyRequiredCheboxesAndNotChecked);
            }
        }

        public string PageTitle => IsWorkOrderSummarySectionEnabled ? Texts.WorkOrderSummaryTitle : Texts.CocTitle;

        public ICommand SubmitCommand { get; }
        public ICommand NextCommand { get; }
        public ICommand AddNewCustomerCommand { get; }
        public ICommand ClearSignatureCommand { get; }
        public ICommand OpenFamiliarizationPeriodInfoCommand => _openFamiliarizationPeriodInfoCommand ?? (_openFamiliarizationPeriodInfoCommand = GetThrottledCommand(OpenFamiliarizationPeriodInfo));

        public ICommand OpenTermsAndConditionsInfoCommand => _openTermsAndConditionsInfoCommand ?? (_openTermsAndConditionsInfoCommand = GetThrottledCommand(OpenTermsAndConditionsInfo));

        #endregion

        #region -- Constructor --

        /// <summary>
        /// Starts with an empty name list so that LoadCustomerNames can fill it later, with select
        /// mode on and submit enabled. Each initial value goes through its notifying setter.
        /// </summary>
        public CocFormViewModel(TechJobUiModel job, IContainerProvider containerProvider) : base(containerProvider)
        {
            techJob = job;
            CustomerNames = new List<string>();
            IsSubmitMode = false;
            CustomerModeSelect = true;
            SubmitEnabled = true;

            _cocManager = containerProvider.Resolve<ICocManager>();

            SubmitCommand = GetThrottledCommand(SubmitAsync);
            NextCommand = GetThrottledCommand(async () => await NextAsync());
            AddNewCustomerCommand = GetThrottledCommand(AddNewCustomer);
            // Only empties the signature text. IsSignatureBlank is a separate flag and is left
            // unchanged here.
            ClearSignatureCommand = GetThrottledCommand(() => { CustomerSignature = string.Empty; });
        }

        #endregion

        #region -- Public methods --

        public Task InitializeAsync(params object[] args) => GetSyncedDataAsync(args);

        /// <summary>
        /// For the complete-form action, returns a handler that navigates back on the main thread
        /// and ignores its arguments. Every other action uses the base behaviour.
        /// </summary>
        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            if (actionName == ActionTitleConsts.CompleteCocForm.Text)
            {
                return async (args) =>
                {
                    await InvokeOnMainThreadAsync(async () => await BackAsync());
                };
            }

            return base.GetOnClosePageAction(actionName, job);
        }

        #endregion

        #region -- Private helpers --

        protected override async Task GetRemoteData(params object[] arg)
        {
            // The returned form is discarded here. GetLocalData reads the form afterwards from the
            // database.
            await _cocManager.GetCocForJobAsync(techJob.JobNo);
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            // ConfigureAwait(false) lets later steps run off the UI thread, which is why each
            // property write below is wrapped in InvokeOnMainThread.
            var cocForm = await _cocManager.GetCocFromDbAsync(techJob.JobNo).ConfigureAwait(false);

            // Issued before LoadCheckBoxes and the Next button step because both read the CocForm
            // property.
            InvokeOnMainThread(() => CocForm = cocForm);

            await LoadCheckBoxes().ConfigureAwait(false);

            InvokeOnMainThread(() => LoadCustomerNames());

            SetSubmittedCustomerSignature(cocForm);

            // True only for a loaded, unsubmitted form. A null form gives false, because null ==
            // false is false.
            InvokeOnMainThread(() => BtnNextIsVisible = CocForm?.IsSubmitted == false);
        }

        private async Task LoadCheckBoxes()
        {
            // For customers who are not residential, the groups keep their previous values, which
            // start as null.
            if (!IsResidentialCustomer)
            {
                return;
            }

            // Sorted by GroupId and then SeqNo, so each filtered group keeps its sequence order.
            var itemsModel = await StorageClient.Get<CocFormListItemModel>();
            var allItems = AutoMapper.Map<List<CocFormListItemUiModel>>(
                                itemsModel
                                    .OrderBy(x => x.GroupId)
                                    .ThenBy(x => x.SeqNo)
                                    .ToList());

            if (CocForm?.IsSubmitted ?? false)
            {
                if (CocForm?.CheckedCocFormItems != null)
                {
                    // Restores ticks from the submitted form. With stored ids [3, 7], items 3 and
                    // 7 become checked and item 5 becomes false. Unsubmitted forms keep the mapped
                    // defaults.
                    foreach (var item in allItems)
                    {
                        item.IsChecked = CocForm?.CheckedCocFormItems.Contains(item.Id);
                    }
                }
            }

            var mainCheckBoxItems = FilterCocFormListItems(allItems, CocFormListItemGroup.Common);
            var familiarizationPeriodCheckboxItems = FilterCocFormListItems(allItems, CocFormListItemGroup.FamiliarizationPeriod);
            var termsAndConditionsCheckboxItems = FilterCocFormListItems(allItems, CocFormListItemGroup.TermsAndConditions);

            InvokeOnMainThread(() =>
            {
                MainCheckboxItems = mainCheckBoxItems;
                FamiliarizationPeriodCheckboxItems = familiarizationPeriodCheckboxItems;
                TermsAndConditionsCheckboxItems = termsAndConditionsCheckboxItems;
            });
        }

        private ObservableCollectionEx<CocFormListItemUiModel> FilterCocFormListItems(List<CocFormListItemUiModel> allItems, CocFormListItemGroup group)
        {
            // Matches the item's numeric GroupId against the enum value cast to int.
            return new ObservableCollectionEx<CocFormListItemUiModel>(allItems.Where(x => x.GroupId == (int)group).ToList());
        }

        private List<int> GetCheckedCocFormItemsIds(ObservableCollectionEx<CocFormListItemUiModel> lst)
        {
            // IsChecked is a nullable bool, so only true counts. A null collection yields an empty
            // list.
            return lst?.Where(x=>x.IsChecked==true).Select(x => x.Id).ToList() ?? new List<int>();
        }

        private List<int> PopulateCheckedCocFormItems()
        {
            // Null here means the checked list is not used when the summary section is off.
            if (!IsWorkOrderSummarySectionEnabled)
            {
                return null;
            }
            // Ids are appended in group order: main, then familiarization, then terms. For
            // example, main ticks 1 and 2 plus terms tick 9 give [1, 2, 9]. The result is never
            // null on this path.
            var checkedItemsMain = GetCheckedCocFormItemsIds(MainCheckboxItems);
            checkedItemsMain.AddRange(GetCheckedCocFormItemsIds(FamiliarizationPeriodCheckboxItems));
            checkedItemsMain.AddRange(GetCheckedCocFormItemsIds(TermsAndConditionsCheckboxItems));

            return checkedItemsMain.Any() ? checkedItemsMain : new List<int>();
        }

        private async Task OpenFamiliarizationPeriodInfo()
        {
            // Opens the shared text-info screen with the job, a title text and a body text.
            await ShowViewModelAsync<TextInfoViewModel>(new object[]
            {
                techJob,
                Texts.CocFormFamiliarizationPeriod,
                Texts.CocFormFamiliarizationPeriodInfo
            });
        }

        private async Task OpenTermsAndConditionsInfo()
        {
            await ShowViewModelAsync<TextInfoViewModel>(new object[]
            {
                techJob,
                Texts.CocFormTermsAndConditions,
                Texts.CocFormTermsAndConditionsInfo
            });
        }

        private void LoadCustomerNames()
        {
            // Fills the list only while it is empty, so later loads never replace names that are
            // already shown.
            if (!CustomerNames.Any())
            {
                if ((CocForm?.Contacts?.Any()) == true)
                {
                    CustomerNames = CocForm.Contacts;

                    // Keeps any name the user has already typed and sets a starting name only when
                    // the field is empty.
                    if (string.IsNullOrEmpty(CustomerPrintedName))
                    {
                        CustomerPrintedName = SetInitialCustomerPrintedName();
                    }
                }
            }
        }

        /// <summary>
        /// Sets every survey field on the form to null. SubmitAsync calls this before sending, so
        /// no survey answers go out from that path.
        /// </summary>
        private void ClearSurvey()
        {
            CocForm.RateSatisfaction = null;
            CocForm.OnSchedule = null;
            CocForm.Courteous = null;
            CocForm.Satisfaction = null;
            CocForm.Comments = null;
        }

        private async Task SubmitAsync()
        {
            try
            {
                if (CocForm == null)
                {
                    await PopupService.ShowAlert(string.Format(Texts.CocCouldNotRetrieveCoc, System.Environment.NewLine));
                    return;
                }

                // A blank signature or an empty printed name ends the submit silently, with no
                // alert.
                if (IsSignatureBlank)
                {
                    return;
                }
                if (string.IsNullOrEmpty(CustomerPrintedName))
                {
                    return;
                }

                // Blocks repeat submits while work runs. The finally block re-enables submit and
                // clears busy even when an error is reported.
                SubmitEnabled = false;
                IsBusy = true;

                ClearSurvey();
                CocForm.CustomerSignatureValue = CustomerSignature;
                CocForm.CustomerNamePrinted = CustomerPrintedName;

                // In summary mode, the form goes to the email screen along with BackAction.
                // Otherwise it is sent directly and the screen goes back.
                if (IsWorkOrderSummarySectionEnabled)
                {
                    await ShowViewModelAsync<CocSendEmailViewModel>(BackAction,
                        new object[]
                        {
                        techJob,
                        CocForm
                        });
                }
                else
                {
                    await _cocManager.SendCocAsync(CocForm);
                    await BackAsync();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and not rethrown, so the command never fails to its caller.
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
                SubmitEnabled = true;
            }
        }

        private async Task NextAsync()
        {
            if (CocForm == null)
            {
                await PopupService.ShowAlert(string.Format(Texts.CocCouldNotRetrieveCoc, System.Environment.NewLine));
                return;
            }

            // A summary that is already submitted cannot be edited again. The plain form path has
            // no such check here.
            if (IsWorkOrderSummarySectionEnabled && CocForm.IsSubmitted)
            {
                await PopupService.ShowAlert(Texts.WorkOrderSummaryWasAlreadySubmitted);
                return;
            }

            // Runs before validation so that missing required items can show their errors even
            // when the check below fails.
            EnableErrorVisibility();

            if (!IsValid)
            {
                return;
            }

            // IsValid has already ensured a value. The == true comparison still maps any null to
            // false.
            CocForm.ChargesCollectedValue = ChargesCollectedValue == true;
            // The form type follows the summary-section flag: SUB602 when it is enabled, CocForm
            // when it is not.
            CocForm.CocFormType = IsWorkOrderSummarySectionEnabled ? CocFormType.SUB602 : CocFormType.CocForm;
            CocForm.CheckedCocFormItems = PopulateCheckedCocFormItems();

            // A true choice opens the survey screen with the job and form. A false choice hides
            // Next and shows the submit controls. Null cannot reach here because IsValid requires
            // a value.
            if (IsSurvey == true)
            {
                await ShowViewModelAsync<CocSurveyViewModel>(new object[] { techJob, CocForm });
            }

            else if (IsSurvey == false)
            {
                BtnNextIsVisible = false;
                IsSubmitMode = true;
            }
        }

        private void EnableErrorVisibility()
        {
            // Only summary mode shows checkbox errors. The flag is set on required items only and
            // is never cleared in this class.
            if (!IsWorkOrderSummarySectionEnabled)
            {
                return;
            }
            EnableErrorVisibilityForRequiredItems(MainCheckboxItems);
            EnableErrorVisibilityForRequiredItems(FamiliarizationPeriodCheckboxItems);
            EnableErrorVisibilityForRequiredItems(TermsAndConditionsCheckboxItems);

            void EnableErrorVisibilityForRequiredItems(ObservableCollectionEx<CocFormListItemUiModel> collection)
            {
                if (collection != null)
                {
                    collection.Where(x => x.IsRequired).ToList().ForEach(x => x.IsErrorCanBeShown = true);
                }
            }
        }

        /// <summary>
        /// Toggles between picking a listed name and typing a new one. It clears the name each
        /// time, and the mode change also swaps the button title through its notification.
        /// </summary>
        private void AddNewCustomer()
        {
            CustomerPrintedName = string.Empty;
            CustomerModeSelect = !CustomerModeSelect;
        }

        #endregion
    }
}
