/*
 * Edits one job part line held in a JobPartUiModel. Almost every bound property reads and writes
 * the part's own fields. The flags for what may change come from the part's behaviour options,
 * where each set flag denies one kind of change. The item, labor and system configuration pickers
 * return their choice through GetOnClosePageAction, and SetItem fills the part from either a
 * catalog item or a truck item. Manufacturer issue types arrive through GetLocalData. Saving
 * validates, folds the manufacturer issue into two part fields, stores the part, queues a local
 * copy for posting, then stores the part again with that copy's line number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.Base;
using TelnoTor.Mobile.MelleMex.Services.JobParts;
using ZXing.Mobile;

namespace TelnoTor.Mobile.MelleMex.ViewModels.JobParts
{
    /// <summary>
    /// Adds a part line to a job: the item or billing code, its price, discount, quantity and
    /// disposition, the replaced item's serial number and manufacturer issue. What may be changed
    /// follows the part's behaviour options. Saving keeps the part on the device and sends it.
    /// </summary>
    class AddJobPartViewModel : JobStateBaseViewModel
    {
        /// <summary>
        /// Edited in place; the view model keeps no separate copy of the part's values.
        /// </summary>
        protected readonly JobPartUiModel _part;
        protected readonly IJobPartService _jobPartService;

        private List<Disposition> _dispositions;
        private Disposition _selectedDisposition;
        private List<ManufacturerIssueTypeModel> _manufacturerIssueTypeModels;
        private ManufacturerIssueTypeModel _selectedManufacturerIssueTypeModel;
        private bool _manufacturerIssue;
        private string _mfgName;
        private string _mfgIssueComment;
        private bool _noItemBeingReplacedSerialNo;
        private bool _isSerialNumberProvided;
        /// <summary>
        /// int.MaxValue means no truck limit until a truck item, or a picker's second argument,
        /// supplies one.
        /// </summary>
        private int _maxInventoryQuantity = int.MaxValue;
        private ICommand _saveCommand;
        private ICommand _goToSysConfigCommand;
        private ICommand _scanBarCodeCommand;

        public AddJobPartViewModel(JobPartUiModel part, TechJobModel job)
        {
            techJob = job;
            _part = part;
            _jobPartService = new JobPartService();

            // One entry per ItemDisposition value. The code is the enum name and the description
            // is its resource text.
            Dispositions = Enum.GetValues(typeof(ItemDisposition)).Cast<ItemDisposition>()
                .Select(x => new Disposition { Code = x.ToString(), Description = x.GetResourceText() })
                .ToList();
            // Matched by code, so a part with no disposition or an unknown one starts with none
            // selected.
            _selectedDisposition = Dispositions.FirstOrDefault(x => x.Code == _part.item_disposition);

            // A saved issue name or issue type turns the manufacturer issue on.
            _manufacturerIssue = !string.IsNullOrEmpty(_part.mfgPartIssue) || !string.IsNullOrEmpty(_part.mfgPartIssueType);
            // The comment is not restored here. On save, mfgPartIssueType gets the type name and
            // comment joined, and GetLocalData matches only the type back.
            _mfgName = _part.mfgPartIssue;

            GetSyncedData();
        }

        #region Part fields

        /// <summary>
        /// Null when neither an item number nor a billing code is set, so nothing is shown until
        /// one is picked.
        /// </summary>
        public string ItemNoAndDescr => string.IsNullOrEmpty(_part.item_no) && string.IsNullOrEmpty(_part.billing_code) ? null : _part.ItemNoAndDescr;

        public string billing_code => _part.billing_code;

        public decimal unit_price
        {
            get => _part.charged_amount;
            set
            {
                if (_part.charged_amount == value) return;
                _part.charged_amount = value;
                NotifyPropertyChanged();
                // Price, discount and quantity all feed IsDiscountExceedPrice, so each of their
                // setters re-notifies it.
                NotifyPropertyChanged(nameof(IsDiscountExceedPrice));
            }
        }

        public decimal disc_amt
        {
            get => _part.disc_amt;
            set
            {
                if (_part.disc_amt == value) return;
                _part.disc_amt = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsDiscountExceedPrice));
            }
        }

        public decimal disc_rate
        {
            get => _part.disc_rate;
            set
            {
                // The rate is not part of the discount check, so no other property is notified.
                if (_part.disc_rate == value) return;
                _part.disc_rate = value;
                NotifyPropertyChanged();
            }
        }

        public decimal quantity
        {
            get => _part.quantity;
            set
            {
                if (_part.quantity == value) return;
                _part.quantity = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsDiscountExceedPrice));
            }
        }

        public string ItemSerialNo
        {
            get => _part.newItemSerialNo;
            set
            {
                if (_part.newItemSerialNo == value) return;
                _part.newItemSerialNo = value;
                NotifyPropertyChanged();
            }
        }

        public string ItemBeingReplacedSerialNo
        {
            get => _part.oldItemSerialNo;
            set
            {
                if (_part.oldItemSerialNo == value) return;
                _part.oldItemSerialNo = value;
                NotifyPropertyChanged();
            }
        }

        public bool NoItemBeingReplacedSerialNo
        {
            get => _noItemBeingReplacedSerialNo;
            set
            {
                if (_noItemBeingReplacedSerialNo == value) return;
                _noItemBeingReplacedSerialNo = value;
                // Ticking "no serial" clears the old serial number; unticking it leaves the field
                // empty.
                if (value)
                {
                    ItemBeingReplacedSerialNo = string.Empty;
                }
                NotifyPropertyChanged();
            }
        }

        public string SysConfigItemNo => _part.sysConfigItemNo;

        public bool IsCompleted
        {
            // A null IsCompleted on the part reads as false.
            get => _part.IsCompleted == true;
            set
            {
                if (IsCompleted == value) return;
                _part.IsCompleted = value;
                NotifyPropertyChanged();
            }
        }

        public List<Disposition> Dispositions
        {
            get => _dispositions;
            set
            {
                _dispositions = value;
                NotifyPropertyChanged();
            }
        }

        public Disposition SelectedDisposition
        {
            get => _selectedDisposition;
            set
            {
                if (Equals(_selectedDisposition, value)) return;
                _selectedDisposition = value;
                // The part stores only the code, and a null selection clears it.
                _part.item_disposition = value?.Code;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsReplace));
                NotifyPropertyChanged(nameof(SysConfigCanBeChanged));
                NotifyPropertyChanged(nameof(ItemBeingReplacedSerialNoNeeded));
            }
        }

        /// <summary>
        /// The disposition code is the enum name, so this compares it with the name of REPLAC.
        /// </summary>
        public bool IsReplace => SelectedDisposition?.Code == ItemDisposition.REPLAC.ToString();

        public List<ManufacturerIssueTypeModel> ManufacturerIssueTypeModels
        {
            get => _manufacturerIssueTypeModels;
            set
            {
                _manufacturerIssueTypeModels = value;
                NotifyPropertyChanged();
            }
        }

        public ManufacturerIssueTypeModel SelectedManufacturerIssueTypeModel
        {
            get => _selectedManufacturerIssueTypeModel;
            set
            {
                if (Equals(_selectedManufacturerIssueTypeModel, value)) return;
                _selectedManufacturerIssueTypeModel = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(MfgIssueCommentsRequired));
            }
        }

        public bool ManufacturerIssue
        {
            get => _manufacturerIssue;
            set
            {
                if (_manufacturerIssue == value) return;
                _manufacturerIssue = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(MfgIssueNameRequired));
                NotifyPropertyChanged(nameof(MfgIssueCommentsRequired));
            }
        }

        public bool MfgIssueNameRequired => ManufacturerIssue;

        public bool MfgIssueCommentsRequired => ManufacturerIssue && SelectedManufacturerIssueTypeModel?.CommentsRequired == true;

        public string MfgName
        {
            get => _mfgName;
            set
            {
                if (_mfgName == value) return;
                _mfgName = value;
                NotifyPropertyChanged();
            }
        }

        public string MfgIssueComment
        {
            get => _mfgIssueComment;
            set
            {
                if (_mfgIssueComment == value) return;
                _mfgIssueComment = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The most the technician's truck holds of the item; a consumed part cannot take more.
        /// </summary>
        public int MaxInventoryQuantity
        {
            get => _maxInventoryQuantity;
            set
            {
                if (_maxInventoryQuantity == value) return;
                _maxInventoryQuantity = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region What may be changed

        /// <summary>
        /// Options are deny flags, so a change is allowed when its flag is not set. For example,
        /// with ChangePriceDenied set, PriceCanBeChanged is false.
        /// </summary>
        private bool IsAllowed(JobPartBehaviorOptions option) => !_part.PartBehaviorOptions.HasFlag(option);

        /// <summary>
        /// Read-only when the part is marked so or cannot be saved.
        /// </summary>
        public bool JobPartIsReadOnly => _part.IsReadOnly || !CanBeSaved;

        public bool CanBeSaved => _part.CanBeSaved;

        public bool ItemCanBeChanged => IsAllowed(JobPartBehaviorOptions.ChangeItemsDenied);

        public bool BillingCodeCanBeChanged => IsAllowed(JobPartBehaviorOptions.ChangeBillingCodeDenied);

        public bool PriceIsVisible => IsAllowed(JobPartBehaviorOptions.ShowPriceDenied);

        public bool PriceCanBeChanged => IsAllowed(JobPartBehaviorOptions.ChangePriceDenied);

        public bool DiscountCanBeAdded => IsAllowed(JobPartBehaviorOptions.AddDiscountDenied);

        /// <summary>
        /// A serialized item keeps its quantity fixed even when changing the quantity is allowed.
        /// </summary>
        public bool IsQuantityEnabled => IsAllowed(JobPartBehaviorOptions.ChangeQtyDenied) && !IsSerialNumberNeeded;

        public bool DispositionCanBeChanged => IsAllowed(JobPartBehaviorOptions.ChangeDispositionDenied);

        /// <summary>
        /// Open only for a replacement disposition.
        /// </summary>
        public bool SysConfigCanBeChanged => IsAllowed(JobPartBehaviorOptions.ChangeSysConfigDenied) && IsReplace;

        public bool CanBeCompleted => IsAllowed(JobPartBehaviorOptions.ConsumePartDenied);

        /// <summary>
        /// A part whose line number is still 0 cannot be deleted.
        /// </summary>
        public bool PartCanBeDeleted => _part.jobline_no != 0 && _part.CanBeDeleted;

        /// <summary>
        /// For example, a price of 10 and a quantity of 3 allow a discount of up to 30; a discount
        /// of 31 exceeds it.
        /// </summary>
        public bool IsDiscountExceedPrice => disc_amt > unit_price * quantity;

        /// <summary>
        /// An item of the serial-required equipment type carries a serial number.
        /// </summary>
        public bool IsSerialNumberNeeded => _part.ItemEquipmentTypeId == Configuration.SerialIsRequiredEquipmentType || !string.IsNullOrEmpty(_part.newItemSerialNo);

        public bool IsSerialNumberProvided
        {
            get => _isSerialNumberProvided;
            set
            {
                if (_isSerialNumberProvided == value) return;
                _isSerialNumberProvided = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(BtnNewSerialScanVisible));
            }
        }

        /// <summary>
        /// Shown only while a serial is needed and none came from a truck pick.
        /// </summary>
        public bool BtnNewSerialScanVisible => IsSerialNumberNeeded && !IsSerialNumberProvided;

        public bool ItemBeingReplacedSerialNoNeeded => IsReplace && IsSerialNumberNeeded;

        public string ReadOnlyMessage => Texts.JobPartErrorWhileProcessingRequest;

        public bool ReadOnlyMessageIsVisible => _part.IsReadOnly;

        #endregion

        #region Commands

        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = GetThrottledCommand(SaveAsync));

        public ICommand GoToSysConfigCommand => _goToSysConfigCommand ?? (_goToSysConfigCommand = GetThrottledCommand(async () =>
            await ShowModalNavViewModelAsync<SystemConfigViewModel>(GetOnClosePageAction(ActionTitleConsts.SystemConfiguration.Text, techJob),
                techJob, _part.systemNo ?? techJob.systemNo ?? 0)));

        public ICommand ScanBarCodeCommand => _scanBarCodeCommand ?? (_scanBarCodeCommand = GetThrottledCommand(async target =>
        {
            // A new scanner is created on every tap.
            var scanner = new MobileBarcodeScanner();
            scanner.AutoFocus();
            var result = await scanner.Scan();

            // A cancelled or empty scan leaves the field unchanged.
            if (string.IsNullOrEmpty(result?.Text))
                return;

            // Any other target, including null, fills the new item's serial number.
            if (target is BarCodeTarget barCodeTarget && barCodeTarget == BarCodeTarget.ItemBeingReplacedSerialNo)
                ItemBeingReplacedSerialNo = result.Text;
            else
                ItemSerialNo = result.Text;
        }));

        /// <summary>
        /// The item, labor and system configuration pickers hand their choice back here.
        /// </summary>
        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            if (actionName == ActionTitleConsts.SelectJobPartItem.Text || actionName == ActionTitleConsts.SelectLabor.Text)
            {
                // Both pickers go to SetItem, and it runs on the main thread because it raises
                // property notifications.
                return args => InvokeOnMainThread(() => SetItem(args));
            }

            if (actionName == ActionTitleConsts.SystemConfiguration.Text)
            {
                return args => InvokeOnMainThread(() =>
                {
                    // A result that is not a SystemConfigurationModel changes nothing.
                    if (args?.FirstOrDefault() is SystemConfigurationModel config)
                    {
                        _part.sysConfigItemNo = config.ItemNoUi;
                        _part.syscfg_seqno = config.SyscfgSeqno;
                        _part.zone_id = config.Zone;
                        NotifyPropertyChanged(nameof(SysConfigItemNo));
                    }
                });
            }

            // Other action names keep the base behaviour.
            return base.GetOnClosePageAction(actionName, job);
        }

        #endregion

        private void SetItem(object[] args)
        {
            // An unknown or missing first argument returns before any notification.
            switch (args?.FirstOrDefault())
            {
                case JobItemModel jobItem:
                    // Only the ITEM billing code keeps an item number and description. Labor and
                    // other codes clear both and leave the billing code as the part's choice.
                    _part.item_no = jobItem.BillingCode == BillingCode.ITEM.ToString() ? jobItem.Code : null;
                    _part.description = jobItem.BillingCode == BillingCode.ITEM.ToString() ? jobItem.Description : null;
                    _part.billing_code = jobItem.BillingCode;
                    _part.charged_amount = jobItem.UnitPrice;
                    _part.ItemEquipmentTypeId = jobItem.EquipmentTypeId;
                    // An optional second argument gives the truck quantity; without it there is no
                    // limit.
                    MaxInventoryQuantity = args.Length > 1 && args[1] is int truckQuantity ? truckQuantity : int.MaxValue;
                    IsSerialNumberProvided = false;
                    break;
                case TruckItemModel truckItem:
                    _part.item_no = truckItem.Item_No;
                    _part.description = truckItem.Descr;
                    _part.billing_code = BillingCode.ITEM.ToString();
                    // Only truck items set RequiresInventory, which turns on the truck quantity
                    // check in validation.
                    _part.RequiresInventory = true;
                    MaxInventoryQuantity = truckItem.Qty;
                    // Not awaited. The price is requested with the current disposition and arrives
                    // through unit_price after the notifications below.
                    SetItemPrice(truckItem.Item_No);
                    if (!string.IsNullOrEmpty(truckItem.SelectedSerialNumber))
                    {
                        // A serialized truck item is one piece with the serial number chosen.
                        _part.newItemSerialNo = truckItem.SelectedSerialNumber;
                        _part.quantity = 1;
                        IsSerialNumberProvided = true;
                    }
                    break;
                default:
                    return;
            }

            // SetItem writes the part's fields directly, so each dependent property is notified
            // here.
            NotifyPropertyChanged(nameof(ItemNoAndDescr));
            NotifyPropertyChanged(nameof(billing_code));
            NotifyPropertyChanged(nameof(unit_price));
            NotifyPropertyChanged(nameof(quantity));
            NotifyPropertyChanged(nameof(ItemSerialNo));
            NotifyPropertyChanged(nameof(IsSerialNumberNeeded));
            NotifyPropertyChanged(nameof(IsQuantityEnabled));
            NotifyPropertyChanged(nameof(BtnNewSerialScanVisible));
            NotifyPropertyChanged(nameof(ItemBeingReplacedSerialNoNeeded));
            NotifyPropertyChanged(nameof(IsDiscountExceedPrice));
        }

        /// <summary>
        /// An item taken from the truck is priced by the service for this job and disposition.
        /// </summary>
        private async void SetItemPrice(string itemNo)
        {
            var price = await DependencyResolutionManager.Resolve<IJobPartsServiceClient>().GetItemsPrice(itemNo, _part.item_disposition,
                techJob.SiteBranchNo, techJob.siteType, techJob.jobType, techJob.JobRequest, techJob.IsNationalAccountSite, techJob.JobNo, techJob.District).ConfigureAwait(false);

            // Set through the setter, so the discount check refreshes as well.
            InvokeOnMainThread(() => unit_price = price);
        }

        protected override bool ShouldStartSyncProgress => false;

        protected override async Task GetLocalData(params object[] arg)
        {
            var issueTypes = await DependencyResolutionManager.Resolve<IJobPartsServiceClient>()
                .GetManufacturerIssueTypes(DateTime.MinValue).ConfigureAwait(false);

            var activeIssueTypes = issueTypes?.Where(x => x.IsActive).ToList() ?? new List<ManufacturerIssueTypeModel>();

            InvokeOnMainThread(() =>
            {
                ManufacturerIssueTypeModels = activeIssueTypes;
                // Matched by prefix, because the saved value is the type name followed by the
                // comment. For example, "Damaged bent pin" matches the type "Damaged".
                SelectedManufacturerIssueTypeModel = activeIssueTypes.FirstOrDefault(x => _part.mfgPartIssueType?.StartsWith(x.Name) == true);
            });
        }

        /// <summary>
        /// Nothing is fetched remotely.
        /// </summary>
        protected override Task GetRemoteData(params object[] arg) => Task.CompletedTask;

        /// <summary>
        /// The first failing check wins, and null means the part is valid.
        /// </summary>
        private string GetValidationMessage()
        {
            if (string.IsNullOrEmpty(_part.item_no) && string.IsNullOrEmpty(_part.billing_code))
                return Texts.JobPartPartItemRequired;

            if (SelectedDisposition == null)
                return Texts.JobPartDispositionRequired;

            if (IsDiscountExceedPrice)
                return Texts.JobPartsDiscountAmountRequired;

            // For example, with 2 on the truck, a completed truck part with a quantity of 3 fails.
            // The same part not marked completed passes.
            if (quantity <= 0 || (IsCompleted && _part.RequiresInventory && quantity > MaxInventoryQuantity))
                return $"{Texts.JobPartQuantity}: {Texts.AddPaymentIncorrectValue}";

            return null;
        }

        private async Task SaveAsync()
        {
            var message = GetValidationMessage();
            if (message != null)
            {
                await PopupService.ShowAlert(message);
                return;
            }

            IsBusy = true;

            // With the issue turned off, both fields are cleared so that no earlier issue is
            // saved.
            _part.mfgPartIssue = ManufacturerIssue ? MfgName : null;
            // The type name and the comment are joined with a space.
            _part.mfgPartIssueType = ManufacturerIssue
                ? PropertyHelper.AggregateStrings(SelectedManufacturerIssueTypeModel?.Name, MfgIssueComment, " ")
                : null;
            _part.job_no = techJob.JobNo;
            _part.EmpNo = empNo;

            JobPartModel part = _part;
            await StorageClient.Save(part).ConfigureAwait(false);

            // The queued record is a JobPartLocal clone, so posting does not change the part row.
            var local = _part.CloneTo<JobPartUiModel, JobPartLocal>();
            local.Id = 0; // the part row's key; the queued record takes one of its own
            local.JobNo = techJob.JobNo;

            await DependencyResolutionManager.Resolve<IPostDataServiceClient>()
                .PostObjectTask(local, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false)
                .ConfigureAwait(false);

            // The part row takes the line its queued record was given, so an edit finds that record.
            part.jobline_no = local.jobline_no;
            // Second save, to store the line number taken from the queued record.
            await StorageClient.Save(part).ConfigureAwait(false);

            IsBusy = false;
            await BackAsync();
        }
    }
}
