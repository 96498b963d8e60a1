/*
 * Drives a screen for taking a job payment by paper check, bank-account e-check or credit card,
 * typed in by hand or read from a card reader. Construction loads the customer's saved payment
 * methods from IPaymentServiceClient and masks them into ExistingBaPayments and
 * ExistingCcPayments. Entered account or card numbers are matched against those lists to decide
 * whether a saved method is reused. Each input setter raises change notifications for the computed
 * visibility, placeholder and validation properties that read it, and IsShowingErrorsEnabled gates
 * the error flags until a failed submit. NextCommand validates, may ask to confirm a changed
 * amount, and passes a JobPaymentModel plus a callback to JobSignaturePaymentViewModel; that
 * callback runs DoPayment, which picks the saved-method, new-account, new-card or check call, and
 * then closes the modal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using TechPortal.Extensions;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// The selected payment type is held as localized display text in PaymentType, so IsCCVisible,
    /// IsBaVisible and IsCheckVisible compare it with ResourceTextHelper text for each PaymentTypes
    /// value.
    /// </summary>
    internal class AddPaymentViewModel : JobStateBaseViewModel
    {
        #region fields
        /// <summary>
        /// Customer number taken from the job in Init, 0 when the job has none; the payment-service
        /// calls in this class key on it.
        /// </summary>
        private int custNumber;
        /// <summary>
        /// Cap on stored methods: once ExistingPayments reaches this count, bank and card types
        /// show the all-slots-used notice instead of the save option.
        /// </summary>
        private const int MaxSavedPaymentTypes = 3;
        private List<string> payments;
        private List<string> existingPayments;
        /// <summary>
        /// Saved bank accounts as shown to the user, with the "BA," prefix replaced by "XXXXX";
        /// GetExistingBaPayment reverses that replacement.
        /// </summary>
        private List<string> existingBaPayments;
        /// <summary>
        /// Saved cards as shown to the user, with "CC," replaced by "XXXX XXXX XXXX ";
        /// GetExistingCCPayment reverses that replacement.
        /// </summary>
        private List<string> existingCcPayments;
        private string paymentToDelete;
        private CCInfo ccModel;
        /// <summary>
        /// Localized label that, when it is the first comma-separated part of PaymentToDelete, is
        /// sent to the remove call as "BA".
        /// </summary>
        private static string BaDescription => Texts.AddPaymentCheckingAccountPayment;

        private ICardReaderServcie cardReaderService;

        private bool useJobNo;
        private decimal amount;
        /// <summary>
        /// Amount given at construction, or the current Amount at the re-init after a removal;
        /// NextCommand asks for confirmation when Amount no longer equals it.
        /// </summary>
        private decimal initialAmount;
        private string accountNumber;
        private string checkNumber;
        private string routingNumber;
        /// <summary>
        /// Snapshot of the card fields, taken just before a saved card's masked number is stored in
        /// CCNumber; restored when the user edits a masked number into one that matches no saved
        /// card.
        /// </summary>
        private CCInfo editedModelCopy;
        private string ccNumber;
        private string ccHolder;
        private string cvv;
        private List<string> ccModes;
        private List<string> ccMonths;
        private List<string> ccYears;
        private string ccMonth;
        private string ccYear;
        private List<string> crConnections;
        private string crConnection;
        private bool isCardReaderOptionSelected;
        private string connectionStatus;
        private bool isCardReaderConnected;
        private bool isSaveNewPayment;
        private bool isShowingErrorsEnabled;
        /// <summary>
        /// Starts empty, so no payment type is selected and IsPaymentMethodSelected is false until
        /// the user picks one.
        /// </summary>
        private string paymentType = string.Empty;
        private bool showCCErrors;
        #endregion

        #region constructors

        public AddPaymentViewModel(TechJobModel job, decimal amt)
        {
            Init(job, amt, true);
        }

        #endregion

        /// <summary>
        /// Resets the entry state for a job: amount and its baseline, job, manual card entry and an
        /// empty CCModel, then starts loading saved payments. GetExistingPayments is started
        /// without awaiting, so Init returns while the fetch runs and IsBusy stays true until the
        /// fetch clears it. The constructor passes true to build the pickers; the re-init after a
        /// removal passes false and keeps them.
        /// </summary>
        private void Init(TechJobModel job, decimal amt, bool fillLookups)
        {
            IsBusy = true;
            Payments = new List<string>();
            UseJobNo = true;
            Amount = amt;
            initialAmount = amt;
            techJob = job;
            IsCardReaderOptionSelected = false;
            // A job without a customer number gives 0 here.
            custNumber = techJob.custNo.GetValueOrDefault();
            CCModel = new CCInfo();
            GetExistingPayments();
            if (fillLookups)
                FillLookupsControls();
            // ReSharper disable once UnusedVariable
            var deviceType = DependencyService.Get<IInfoService>().DeviceTypeOS;
        }

        /// <summary>
        /// Builds the entry-mode and reader-connection pickers from resource texts; CRConnect later
        /// compares the selected connection text with the Audio text to choose the connection type.
        /// </summary>
        private void FillLookupsControls()
        {
            CCModes = new List<string>();
            CCModes.Add(ResourceTextHelper.GetResourceText(CCInputTypes.Manually));
            CCModes.Add(ResourceTextHelper.GetResourceText(CCInputTypes.CardReader));
            CRConnections = new List<string>();
            CRConnections.Add(ResourceTextHelper.GetResourceText(CardReaderConnections.Audio));
            CRConnections.Add(ResourceTextHelper.GetResourceText(CardReaderConnections.Usb));
        }

        #region properties

        public List<string> Payments
        {
            get => payments;
            set
            {
                if (Equals(Payments, value)) return;
                payments = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Raw saved entries from the service; its Count drives the slot limit, so the setter also
        /// refreshes both save-related flags.
        /// </summary>
        public List<string> ExistingPayments
        {
            get => existingPayments;
            set
            {
                if (Equals(ExistingPayments, value)) return;
                existingPayments = value;
                NotifyPropertyChanged(nameof(IsUsedAllSaveAccountSlotsVisible));
                NotifyPropertyChanged(nameof(IsSaveNewPaymentVisible));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Fetches the saved methods and splits them by prefix into the masked bank and card lists.
        /// A thrown call and a null result both leave empty lists, so the screen still opens with
        /// no saved methods. Entries with any other prefix stay in ExistingPayments and count
        /// toward the slot limit but appear in neither masked list.
        /// </summary>
        async Task GetExistingPayments()
        {
            IsBusy = true;
            List<string> result = null;
            try
            {
                result = await DependencyResolutionManager
                    .Resolve<IPaymentServiceClient>().GetCustomersPaymentTypes(custNumber);
            }
            catch (Exception)
            {
                // A failed call is treated like a null result.
            }

            ExistingPayments = result ?? new List<string>();
            // For example a saved "BA,6789" becomes "XXXXX6789" here, and a saved "CC,1111"
            // becomes "XXXX XXXX XXXX 1111" below.
            ExistingBaPayments = ExistingPayments.Where(c => c.StartsWith("BA,")).Select(c => c.Replace("BA,", "XXXXX"))
                .ToList<string>();
            ExistingCcPayments = ExistingPayments.Where(c => c.StartsWith("CC,"))
                .Select(c => c.Replace("CC,", "XXXX XXXX XXXX ")).ToList<string>();
            // The type picker is rebuilt on each load with the three type labels in a fixed order:
            // check, e-check, credit card.
            Payments = new List<string>
            {
                ResourceTextHelper.GetResourceText(PaymentTypes.Check),
                ResourceTextHelper.GetResourceText(PaymentTypes.ECheck),
                ResourceTextHelper.GetResourceText(PaymentTypes.CreditCard)
            };
            IsBusy = false;
        }

        /// <summary>
        /// Determines if the payment types are within the customers existing payments.
        /// </summary>
        public bool IsExitingPayment => IsExistingBa || IsExistingCC;

        /// <summary>
        /// Computed properties have no setters of their own to announce changes, so this setter
        /// raises every one that reads the bank list, along with its own name.
        /// </summary>
        public List<string> ExistingBaPayments
        {
            get => existingBaPayments;
            private set
            {
                if (Equals(ExistingBaPayments, value)) return;
                existingBaPayments = value;
                NotifyPropertyChanged(nameof(IsAnyExistingBaPayment));
                NotifyPropertyChanged(nameof(IsExistingBa));
                NotifyPropertyChanged(nameof(IsExitingPayment));
                NotifyPropertyChanged(nameof(IsUsedAllSaveAccountSlotsVisible));
                NotifyPropertyChanged(nameof(IsSaveNewPaymentVisible));
                NotifyPropertyChanged(nameof(BaRoutingNumberPlaceHolder));
                NotifyPropertyChanged(nameof(IsEnabledEntry));
                NotifyPropertyChanged(nameof(IsAccountNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsRoutingNumberErrorVisible));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Null list and empty list both give false.
        /// </summary>
        public bool IsAnyExistingBaPayment => ExistingBaPayments?.Any() == true;

        /// <summary>
        /// Reading this getter has a side effect: on a match it clears RoutingNumber, so once a
        /// saved account is recognised the routing entry is blank and its placeholder shows the
        /// mask.
        /// </summary>
        bool IsExistingBa
        {
            get
            {
                bool result = GetIsAnyExistingBaPayment(AccountNumber);
                if (result)
                    RoutingNumber = null;
                return result;
            }
        }

        private bool GetIsAnyExistingBaPayment(string value)
        {
            return GetExistingBaPayment(value) != null;
        }

        /// <summary>
        /// Compares the entered account number's ending with each masked entry's LastChars(3) and
        /// returns the first hit with "XXXXX" turned back into "BA,", the form
        /// PaymentWithExistingPayment receives. A null value or null list gives null.
        /// </summary>
        private string GetExistingBaPayment(string value)
        {
            return ExistingBaPayments?.FirstOrDefault(a => value?.EndsWith(a.LastChars(3)) == true)
                ?.Replace("XXXXX", "BA,");
        }

        public string BaRoutingNumberPlaceHolder => IsExistingBa ? "XXXXX XXXX" : Texts.FixedTitleEditorTapToEnter;

        public List<string> ExistingCcPayments
        {
            get => existingCcPayments;
            private set
            {
                if (Equals(ExistingCcPayments, value)) return;
                existingCcPayments = value;
                NotifyPropertyChanged(nameof(IsAnyExistingCcPayment));
                NotifyPropertyChanged(nameof(IsExistingCC));
                NotifyPropertyChanged(nameof(IsExitingPayment));
                NotifyPropertyChanged(nameof(IsUsedAllSaveAccountSlotsVisible));
                NotifyPropertyChanged(nameof(IsSaveNewPaymentVisible));
                NotifyPropertyChanged(nameof(CcNamePlaceHolder));
                NotifyPropertyChanged(nameof(CCMonthPlaceHolder));
                NotifyPropertyChanged(nameof(CCYearPlaceHolder));
                NotifyPropertyChanged(nameof(CvvPlaceHolder));
                NotifyPropertyChanged(nameof(IsEnabledEntry));
                NotifyPropertyChanged(nameof(IsValidationCCErrorEnabled));
                NotifyPropertyChanged(nameof(IsCCHolderErrorVisible));
                NotifyPropertyChanged(nameof(IsCCNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsCCDateErrorVisible));
                NotifyPropertyChanged(nameof(IsCvvErrorVisible));
                NotifyPropertyChanged();
            }
        }

        public bool IsAnyExistingCcPayment =>  ExistingCcPayments?.Any() == true;

        /// <summary>
        /// Like IsExistingBa, reading this clears holder, month, year and CVV when CCNumber matches
        /// a saved card, so those entries show the X placeholders rather than leftover input.
        /// </summary>
        bool IsExistingCC
        {
            get
            {
                bool result = GetIsMatchExistingCCPayment(CCNumber);
                if (result)
                {
                    CCHolder = null;
                    CCMonth = null;
                    CCYear = null;
                    CVV = null;
                }

                return result;
            }
        }

        private bool GetIsMatchExistingCCPayment(string value)
        {
            return GetExistingCCPayment(value) != null;
        }

        /// <summary>
        /// A match needs the entered text, with spaces removed, to equal twelve "X" characters plus
        /// the saved entry's LastChars(4); a typed real card number has digits in that prefix and
        /// never matches. The hit is returned with "XXXX XXXX XXXX " turned back into "CC,".
        /// </summary>
        private string GetExistingCCPayment(string value)
        {
            return ExistingCcPayments?.FirstOrDefault(a => value?.Replace(" ", string.Empty).Equals("XXXXXXXXXXXX" + a.LastChars(4)) == true)
                ?.Replace("XXXX XXXX XXXX ", "CC,");
        }

        /// <summary>
        /// Each placeholder shows a mask when the card number matches a saved card, and the normal
        /// prompt otherwise.
        /// </summary>
        public string CcNamePlaceHolder => IsExistingCC ? "XXXXXX XXXXXX" : Texts.FixedTitleEditorTapToEnter;
        public string CCMonthPlaceHolder => IsExistingCC ? "XX" : "MM";
        public string CCYearPlaceHolder => IsExistingCC ? "XX" : "YY";
        public string CvvPlaceHolder => IsExistingCC ? "XXX" : Texts.FixedTitleEditorTapToEnter;

        public string PaymentToDelete
        {
            get => paymentToDelete;
            set
            {
                if (string.Equals(paymentToDelete, value, StringComparison.Ordinal)) return;
                paymentToDelete = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Handler for the connection picker; it only shows the pay-by-card alert and changes no
        /// state.
        /// </summary>
        public void CRConnections_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopupService.ShowAlert(Texts.AddPaymentPayByCard);
        }

        /// <summary>
        /// Changing the type raises every visibility and validation flag that depends on it, then
        /// turns IsShowingErrorsEnabled off so errors from the previous type disappear until the
        /// next failed submit.
        /// </summary>
        public string PaymentType
        {
            get => paymentType;
            set
            {
                if (string.Equals(paymentType, value, StringComparison.Ordinal)) return;
                paymentType = value;
                NotifyPropertyChanged(nameof(IsApplyToJobNumberVisible));
                NotifyPropertyChanged(nameof(IsCCVisible));
                NotifyPropertyChanged(nameof(IsManually));
                NotifyPropertyChanged(nameof(IsEnabledEntry));
                NotifyPropertyChanged(nameof(IsValidationCCErrorEnabled));
                NotifyPropertyChanged(nameof(IsCCHolderErrorVisible));
                NotifyPropertyChanged(nameof(IsCCNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsCCDateErrorVisible));
                NotifyPropertyChanged(nameof(IsCvvErrorVisible));
                NotifyPropertyChanged(nameof(IsCardReader));
                NotifyPropertyChanged(nameof(IsUsedAllSaveAccountSlotsVisible));
                NotifyPropertyChanged(nameof(IsSaveNewPaymentVisible));
                NotifyPropertyChanged(nameof(IsPaymentMethodSelected));
                NotifyPropertyChanged(nameof(IsPaymentMethodErrorVisible));
                NotifyPropertyChanged(nameof(IsBaVisible));
                NotifyPropertyChanged(nameof(IsAccountNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsRoutingNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsCheckVisible));
                NotifyPropertyChanged(nameof(IsCheckNumberErrorVisible));
                NotifyPropertyChanged();
                IsShowingErrorsEnabled = false;
            }
        }

        public CCInfo CCModel
        {
            get => ccModel;
            set
            {
                if (Equals(ccModel, value)) return;
                ccModel = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Removes the saved method named by PaymentToDelete, split at commas into type and number;
        /// an empty value or one with no comma does nothing. Success and failure each show an
        /// alert, and Init then reloads the saved lists, which also makes the current Amount the
        /// new baseline for the changed-amount prompt.
        /// </summary>
        public ICommand RemoveCommand => GetThrottledCommand(async () =>
        {
            IsBusy = true;
            var paymentTypesService = DependencyResolutionManager.Resolve<IPaymentServiceClient>();
            if (!string.IsNullOrEmpty(PaymentToDelete))
            {
                var p = PaymentToDelete.Split(',');
                if (p.Length > 1)
                {
                    var result = await paymentTypesService.RemovePaymentRequest(custNumber, p[0] == BaDescription ? "BA" : p[0],
                        p[1]);
                    if (result)
                        await PopupService.ShowAlert(Texts.AddPaymentPaymentTypeRemoved);
                    else
                        await PopupService.ShowAlert(Texts.AddPaymentPaymentTypeRemoveFailed);
                    Init(techJob, Amount, false);
                }
            }
            IsBusy = false;
        });

        /// <summary>
        /// Invalid input only turns on error display. Otherwise, when Amount differs from the
        /// baseline amount the user must confirm, and a "no" answer leaves the screen as it is.
        /// </summary>
        public ICommand NextCommand => GetThrottledCommand(async p =>
        {
            if (IsValidForSubmit())
            {
                IsShowingErrorsEnabled = false;
                this.IsBusy = true;
                bool confirmAnswer = true;
                if (this.Amount != this.initialAmount)
                {
                    confirmAnswer = await PopupService.ShowDialogYesNo(DifferentAmountsMessage);
                }
                if (confirmAnswer)
                {
                    // The charge is deferred: this callback goes to the signature view model and,
                    // when invoked, runs DoPayment, shows success only on true, and closes this
                    // modal in either case.
                    Action next = new Action(async () =>
                    {
                        if (await this.DoPayment())
                            await PopupService.ShowAlert(Texts.AddPaymentPaymentResult,
                                Texts.AddPaymentPaymentSuccessful);
                        await this.CloseModalAsync();
                    });

                    // PaymentNumber carries the routing number for e-checks, the card number for
                    // cards and the check number for checks, and stays empty if no type matches.
                    string number = string.Empty;
                    if (IsBaVisible)
                        number = this.RoutingNumber;
                    else if (IsCCVisible)
                        number = this.CCNumber;
                    else if (IsCheckVisible)
                        number = this.CheckNumber;
                    var JobPaymentModel = new JobPaymentModel()
                    {
                        JobNo = this.techJob.JobNo,
                        SeqNo = 0,
                        Amount = this.Amount,
                        AccountNumber = this.AccountNumber,
                        PaymentNumber = number,
                        CardHolderName = this.CCHolder,
                        TransactionDate = DateTime.Now
                    }; 
                    await ShowViewModelAsync<JobSignaturePaymentViewModel>(this.techJob, JobPaymentModel, next, false);
                }
                IsBusy = false;
            }
            else
            {
                IsShowingErrorsEnabled = true;
            }
        }
        );

        #region card reader

        public ICommand CRSendCommand => GetThrottledCommand(() =>
        {
            // ReSharper disable once UnusedVariable
            var tmp = cardReaderService;
        });

        /// <summary>
        /// Creates the reader service on first use, then sets its connection type from the picker
        /// text, where anything other than the Audio text means USB. The device is toggled: opened
        /// when not connected, closed when connected.
        /// </summary>
        public ICommand CRConnect => GetThrottledCommand(() =>
        {
            if (cardReaderService == null)
                cardReaderService = DependencyService.Get<ICardReaderServcie>(DependencyFetchTarget.NewInstance);
            cardReaderService.ConnectionType =
                CRConnection == ResourceTextHelper.GetResourceText(CardReaderConnections.Audio)
                    ? CardReaderConnections.Audio
                    : CardReaderConnections.Usb;
            cardReaderService.ConnectionStatusChanged += CardReader_ConnectionStatusChanged;
            cardReaderService.SendCardData += CardReader_SendCardData;
            if (!cardReaderService.IsConnected)
            {
                cardReaderService.OpenDevice();
            }
            else
            {
                cardReaderService.CloseDevice();
            }
        });

        /// <summary>
        /// With no reader service created yet this does nothing.
        /// </summary>
        public void Disconnect()
        {
            if (cardReaderService != null)
                cardReaderService.CloseDevice();
        }
        
        /// <summary>
        /// Card data from the reader overwrites every card field through SetCCModel.
        /// </summary>
        private void CardReader_SendCardData(CCInfo obj)
        {
            SetCCModel(obj);
        }

        /// <summary>
        /// The reader's ExpDate is year first and then month, for example "2707" is year 27 and
        /// month 07. A null ExpDate leaves both null. A shorter string leaves the missing parts null.
        /// </summary>
        private void SetCCModel(CCInfo obj)
        {
            CCNumber = obj.Number;
            CCHolder = obj.Holder;
            CVV = obj.Cvv;
            CCYear = obj.ExpDate?.Length >= 2 ? obj.ExpDate.Substring(0, 2) : null;
            CCMonth = obj.ExpDate?.Length >= 4 ? obj.ExpDate.Substring(2, 2) : null;
        }

        /// <summary>
        /// Packs the card fields in the same year-then-month order SetCCModel unpacks, so CCYear
        /// "27" and CCMonth "07" give ExpDate "2707".
        /// </summary>
        private CCInfo GetCCModel()
        {
            return new CCInfo()
            {
                Number = CCNumber,
                Holder = CCHolder,
                Cvv = CVV,
                ExpDate = CCYear + CCMonth
            };
        }

        #endregion
        public int JobNo => techJob.JobNo;

        /// <summary>
        /// Client options decide whether the job-number link and the save-for-later flag are
        /// offered; when off, the payment calls get an empty job number and false.
        /// </summary>
        private bool IsApplyPaymentAllowed => Configuration.ClientOptions.AllowApplyPayment; 
        private bool IsSavePaymentAllowed => Configuration.ClientOptions.AllowSavePayment;
        
        /// <summary>
        /// Check payments never offer the job-number link, and neither does an unselected type.
        /// </summary>
        public bool IsApplyToJobNumberVisible
            => IsApplyPaymentAllowed && !string.IsNullOrEmpty(PaymentType) && 
               PaymentType != ResourceTextHelper.GetResourceText(PaymentTypes.Check);

        public bool UseJobNo
        {
            get => useJobNo;
            set
            {
                if (useJobNo == value) return;
                useJobNo = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// The setter refreshes validity, error visibility and the changed-amount message, which
        /// embeds the value.
        /// </summary>
        public decimal Amount
        {
            get => amount;
            set
            {
                if (decimal.Equals(amount, value)) return;
                amount = value;
                NotifyPropertyChanged(nameof(IsAmountValid));
                NotifyPropertyChanged(nameof(IsAmountErrorVisible));
                NotifyPropertyChanged(nameof(DifferentAmountsMessage));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Every change re-evaluates the saved-account match, which may clear RoutingNumber through
        /// the IsExistingBa getter.
        /// </summary>
        public string AccountNumber
        {
            get => accountNumber;
            set
            {
                if (string.Equals(accountNumber, value, StringComparison.Ordinal)) return;
                accountNumber = value;
                NotifyPropertyChanged(nameof(IsExistingBa));
                NotifyPropertyChanged(nameof(IsExitingPayment));
                NotifyPropertyChanged(nameof(IsUsedAllSaveAccountSlotsVisible));
                NotifyPropertyChanged(nameof(IsSaveNewPaymentVisible));
                NotifyPropertyChanged(nameof(BaRoutingNumberPlaceHolder));
                NotifyPropertyChanged(nameof(IsEnabledEntry));
                NotifyPropertyChanged(nameof(IsAccountNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsRoutingNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsAccountNumberValid));
                NotifyPropertyChanged();
            }
        }

        public string CheckNumber
        {
            get => checkNumber;
            set
            {
                if (string.Equals(checkNumber, value, StringComparison.Ordinal)) return;
                checkNumber = value;
                NotifyPropertyChanged(nameof(IsCheckValid));
                NotifyPropertyChanged(nameof(IsCheckNumberErrorVisible));
                NotifyPropertyChanged();
            }
        }


        public string RoutingNumber
        {
            get => routingNumber;
            set
            {
                if (string.Equals(routingNumber, value, StringComparison.Ordinal)) return;
                routingNumber = value;
                NotifyPropertyChanged(nameof(IsRoutingNumberValid));
                NotifyPropertyChanged(nameof(IsRoutingNumberErrorVisible));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A value that matches a saved card first snapshots the current card fields into
        /// editedModelCopy. A value containing "X" that matches no saved card is not stored; the
        /// snapshot is restored through SetCCModel instead, so deleting one X from a selected
        /// masked number brings back the card typed before it. Any other value is stored and every
        /// card-dependent flag and placeholder is refreshed.
        /// </summary>
        public string CCNumber
        {
            get => ccNumber;
            set
            {
                if (string.Equals(ccNumber, value, StringComparison.Ordinal)) return;
                if (GetIsMatchExistingCCPayment(value))
                {
                    editedModelCopy = GetCCModel();
                }
                else if (value?.Contains("X") == true)
                {
                    SetCCModel(editedModelCopy);
                    return;
                }

                ccNumber = value;
                NotifyPropertyChanged(nameof(IsExistingCC));
                NotifyPropertyChanged(nameof(IsExitingPayment));
                NotifyPropertyChanged(nameof(IsUsedAllSaveAccountSlotsVisible));
                NotifyPropertyChanged(nameof(IsSaveNewPaymentVisible));
                NotifyPropertyChanged(nameof(CcNamePlaceHolder));
                NotifyPropertyChanged(nameof(CCMonthPlaceHolder));
                NotifyPropertyChanged(nameof(CCYearPlaceHolder));
                NotifyPropertyChanged(nameof(CvvPlaceHolder));
                NotifyPropertyChanged(nameof(IsEnabledEntry));
                NotifyPropertyChanged(nameof(IsValidationCCErrorEnabled));
                NotifyPropertyChanged(nameof(IsCCHolderErrorVisible));
                NotifyPropertyChanged(nameof(IsCCNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsCCDateErrorVisible));
                NotifyPropertyChanged(nameof(IsCvvErrorVisible));
                NotifyPropertyChanged();
            }
        }

        public string CCHolder
        {
            get => ccHolder;
            set
            {
                if (string.Equals(ccHolder, value, StringComparison.Ordinal)) return;
                ccHolder = value;
                NotifyPropertyChanged(nameof(IsCCHolderValid));
                NotifyPropertyChanged(nameof(IsCCHolderErrorVisible));
                NotifyPropertyChanged();
            }
        }

        public string CVV
        {
            get => cvv;
            set
            {
                if (string.Equals(cvv, value, StringComparison.Ordinal)) return;
                cvv = value;
                NotifyPropertyChanged(nameof(IsCvvValid));
                NotifyPropertyChanged(nameof(IsCvvErrorVisible));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Chooses the charge by visible type: card first, then e-check, then check. A card or
        /// account matching a saved entry is charged through that entry; otherwise the new details
        /// are sent. Any exception, including the one thrown when no type is selected, becomes a
        /// failure alert and false.
        /// </summary>
        private async Task<bool> DoPayment()
        {
            try
            {
                if (IsCCVisible)
                {
                    var matchingCCPayment = GetExistingCCPayment(CCNumber);
                    if (string.IsNullOrWhiteSpace(matchingCCPayment))
                        return await DoCCPayment();
                    else
                        return await DoExistingAccountPayment(matchingCCPayment);
                }
                if (IsBaVisible)
                {
                    var matchingBaPayment = GetExistingBaPayment(AccountNumber);
                    if (string.IsNullOrWhiteSpace(matchingBaPayment))
                        return await DoAccountPayment();
                    else
                        return await DoExistingAccountPayment(matchingBaPayment);
                }
                if (IsCheckVisible)
                    return await DoCheckPayment();

                throw new InvalidOperationException("Undefined payment type");
            }
            catch (Exception)
            {
                await PopupService.ShowAlert(Texts.AddPaymentPaymentFailed);
                return false;
            }
        }

        /// <summary>
        /// The check number is validated again at charge time; the check type code sent comes from
        /// client options.
        /// </summary>
        private async Task<bool> DoCheckPayment()
        {
            if (IsCheckValid)
                return await DependencyResolutionManager.Resolve<IPaymentServiceClient>().InsertJobPayment(techJob.JobNo,
                    Amount, CheckNumber, Configuration.ClientOptions.PaymentTypes.Check);
            else
            {
                await PopupService.ShowAlert(Texts.AddPaymentPayment, Texts.AddPaymentCheckNoInvalid);
                return false;
            }
        }

        /// <summary>
        /// Sends a new bank-account payment; the save flag is sent only when saving is allowed, and
        /// the job number only when UseJobNo and apply-payment are both on, otherwise an empty
        /// string.
        /// </summary>
        private async Task<bool> DoAccountPayment()
        {
            if (IsBaValid())
                return await DependencyResolutionManager.Resolve<IPaymentServiceClient>().CreateACHPayment(custNumber,
                    AccountNumber,
                    RoutingNumber,
                    Amount,
                    IsSavePaymentAllowed ? IsSaveNewPayment : false,
                    UseJobNo && IsApplyPaymentAllowed ? JobNo.ToString() : string.Empty);
            else
            {
                await PopupService.ShowAlert(Texts.AddPaymentPayment,
                    Texts.AddPaymentAccountNoAndRoutingNoInvalid);
                return false;
            }
        }

        /// <summary>
        /// Tokenizes the card first; a null or empty token stops with an alert before any charge.
        /// The token, card details, site ZIP (empty when the job or ZIP is null) and the same save
        /// and job-number rules as bank payments then go to CreateCCPayment.
        /// </summary>
        private async Task<bool> DoCCPayment()
        {
            if (IsCCValid())
            {
                var paymentService = DependencyResolutionManager.Resolve<IPaymentServiceClient>();
                var expDate = GetCreditCardExpDate();
                var ccToken = await paymentService
                    .CreateGetCCToken(custNumber, expDate, CCNumber, CVV);
                if (string.IsNullOrEmpty(ccToken))
                {
                    await PopupService.ShowAlert(Texts.AddPaymentPayment,
                        Texts.AddPaymentGetCcTokenFailed);
                    return false;
                }
                return await paymentService
                    .CreateCCPayment(expDate, CCNumber, CCHolder, ccToken, Amount, custNumber,
                    techJob?.siteZip ?? string.Empty, CVV,
                    IsSavePaymentAllowed ? IsSaveNewPayment : false,
                    UseJobNo && IsApplyPaymentAllowed ? JobNo.ToString() : string.Empty);
            }
            else
            {
                await PopupService.ShowAlert(Texts.AddPaymentPayment,
                    Texts.AddPaymentCreditCardDataInvalid);
                return false;
            }
        }

        /// <summary>
        /// The argument is the un-masked "BA," or "CC," form; an empty one returns false without
        /// calling the service.
        /// </summary>
        private async Task<bool> DoExistingAccountPayment(string existingPayment)
        {
            return !string.IsNullOrEmpty(existingPayment) && await DependencyResolutionManager.Resolve<IPaymentServiceClient>().PaymentWithExistingPayment(
                custNumber, existingPayment, Amount, UseJobNo && IsApplyPaymentAllowed ? JobNo.ToString() : string.Empty);
        }

        public bool IsCCVisible => PaymentType == ResourceTextHelper.GetResourceText(PaymentTypes.CreditCard);

        /// <summary>
        /// Month, then a literal "20", then the two-digit year: CCMonth "07" and CCYear "27" give
        /// "072027". A null month adds nothing.
        /// </summary>
        private string GetCreditCardExpDate()
        {
            return (CCMonth ?? string.Empty) + "20" +
                                    CCYear;
        }
        
        public List<string> CCModes
        {
            get => ccModes;
            set
            {
                if (Equals(CCModes, value)) return;
                ccModes = value;
                NotifyPropertyChanged();
            }
        }

        public List<string> CCMonths
        {
            get => ccMonths;
            set
            {
                if (Equals(CCMonths, value)) return;
                ccMonths = value;
                NotifyPropertyChanged();
            }
        }

        public List<string> CCYears
        {
            get => ccYears;
            set
            {
                if (Equals(CCYears, value)) return;
                ccYears = value;
                NotifyPropertyChanged();
            }
        }

        public string CCMonth
        {
            get => ccMonth;
            set
            {
                if (string.Equals(ccMonth, value, StringComparison.Ordinal)) return;
                ccMonth = value;
                NotifyPropertyChanged(nameof(IsCcDateInvalidOrExpired));
                NotifyPropertyChanged(nameof(IsValidExpirationDate));
                NotifyPropertyChanged(nameof(CreditCardErrorMessage));
                NotifyPropertyChanged(nameof(IsCCDateErrorVisible));
                NotifyPropertyChanged(nameof(CcMonthFormatValid));
                NotifyPropertyChanged(nameof(CcMonthValid));
                NotifyPropertyChanged();
            }
        }

        public string CCYear
        {
            get => ccYear;
            set
            {
                if (string.Equals(ccYear, value, StringComparison.Ordinal)) return;
                ccYear = value;
                NotifyPropertyChanged(nameof(IsCcDateInvalidOrExpired));
                NotifyPropertyChanged(nameof(IsValidExpirationDate));
                NotifyPropertyChanged(nameof(CreditCardErrorMessage));
                NotifyPropertyChanged(nameof(IsCCDateErrorVisible));
                NotifyPropertyChanged(nameof(CcYearValid));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The remainder by 100 keeps the last two digits of the year, the same two-digit form as
        /// CCYear; MaxYear is five years later.
        /// </summary>
        public int CurrentYear => DateTime.Now.Year % 100;
        public int MaxYear => CurrentYear + 5;

        public List<string> CRConnections
        {
            get => crConnections;
            set
            {
                if (Equals(CRConnections, value)) return;
                crConnections = value;
                NotifyPropertyChanged();
            }
        }

        public string CRConnection
        {
            get => crConnection;
            set
            {
                if (string.Equals(crConnection, value, StringComparison.Ordinal)) return;
                crConnection = value;
                NotifyPropertyChanged(nameof(CRConnect));
                NotifyPropertyChanged(nameof(IsEnabledCRConnect));
                NotifyPropertyChanged();
            }
        }
        
        /// <summary>
        /// The connect action is enabled only after a connection type is chosen.
        /// </summary>
        public bool IsEnabledCRConnect => !string.IsNullOrEmpty(CRConnection);

        /// <summary>
        /// Switching between manual entry and the reader clears error display, as a type change
        /// does.
        /// </summary>
        public bool IsCardReaderOptionSelected
        {
            get => isCardReaderOptionSelected;
            set
            {
                if (isCardReaderOptionSelected == value) return;
                isCardReaderOptionSelected = value;
                NotifyPropertyChanged(nameof(IsManually));
                NotifyPropertyChanged(nameof(IsEnabledEntry));
                NotifyPropertyChanged(nameof(IsValidationCCErrorEnabled));
                NotifyPropertyChanged(nameof(IsCCHolderErrorVisible));
                NotifyPropertyChanged(nameof(IsCCNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsCCDateErrorVisible));
                NotifyPropertyChanged(nameof(IsCvvErrorVisible));
                NotifyPropertyChanged(nameof(IsCardReader));
                NotifyPropertyChanged();
                IsShowingErrorsEnabled = false;
            }
        }

        public bool IsManually => IsCCVisible && !IsCardReaderOptionSelected;
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so entries are editable for an e-check with no
        /// saved-account match, or for manual card entry with no saved-card match.
        /// </summary>
        public bool IsEnabledEntry => IsBaVisible && !IsExistingBa || IsManually && !IsExistingCC;
        public bool IsCardReader => IsCCVisible && IsCardReaderOptionSelected;

        /// <summary>
        /// Any status text other than exactly "Disconnected" counts as connected.
        /// </summary>
        void CardReader_ConnectionStatusChanged(string status)
        {
            IsCardReaderConnected = status != "Disconnected";
        }
        
        public string ConnectionStatus
        {
            get => connectionStatus;
            set
            {
                if (string.Equals(connectionStatus, value, StringComparison.Ordinal)) return;
                connectionStatus = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsCardReaderConnected
        {
            get => isCardReaderConnected;
            private set
            {
                if (isCardReaderConnected == value) return;
                isCardReaderConnected = value;
                NotifyPropertyChanged(nameof(ConnectionStatusColor));
                NotifyPropertyChanged();
            }
        }
        
        public Color ConnectionStatusColor => IsCardReaderConnected ? Color.Green : Color.Red;

        // Payment type is E-check
        public bool IsBaVisible => PaymentType == ResourceTextHelper.GetResourceText(PaymentTypes.ECheck);

        // Payment type is check
        public bool IsCheckVisible => PaymentType == ResourceTextHelper.GetResourceText(PaymentTypes.Check);
        
        /// <summary>
        /// Counts every saved entry whatever its kind, so three saved methods in total hide the
        /// save option for both bank and card; a recognised saved method hides the notice.
        /// </summary>
        public bool IsUsedAllSaveAccountSlotsVisible => !IsExitingPayment && (IsBaVisible || IsCCVisible) &&
                                                        ExistingPayments.Count >= MaxSavedPaymentTypes;

        public bool IsSaveNewPayment
        {
            get => isSaveNewPayment;
            set
            {
                if (isSaveNewPayment == value) return;
                isSaveNewPayment = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Offered only when saving is allowed, a new bank or card method is being entered, and a
        /// slot is free.
        /// </summary>
        public bool IsSaveNewPaymentVisible => IsSavePaymentAllowed && !IsExitingPayment && (IsBaVisible || IsCCVisible) &&
                                             IsUsedAllSaveAccountSlotsVisible == false;

        /// <summary>
        /// Off until a submit fails; the error flags read it, so the setter refreshes them all.
        /// </summary>
        public bool IsShowingErrorsEnabled
        {
            get => isShowingErrorsEnabled;
            set
            {
                if (isShowingErrorsEnabled == value) return;
                isShowingErrorsEnabled = value;
                NotifyPropertyChanged(nameof(IsAmountErrorVisible));
                NotifyPropertyChanged(nameof(IsPaymentMethodErrorVisible));
                NotifyPropertyChanged(nameof(IsCheckNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsAccountNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsRoutingNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsValidationCCErrorEnabled));
                NotifyPropertyChanged(nameof(IsCCHolderErrorVisible));
                NotifyPropertyChanged(nameof(IsCCNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsCCDateErrorVisible));
                NotifyPropertyChanged(nameof(IsCvvErrorVisible));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this needs an amount above zero, some type
        /// selected, and the validator for that type to pass. Calling it can change state:
        /// IsCCValid sets ShowCCErrors, and the saved-match getters may clear fields.
        /// </summary>
        public bool IsValidForSubmit()
            => IsAmountValid && IsPaymentMethodSelected &&
               (IsBaVisible && IsBaValid() ||
               (IsCCVisible && IsCCValid()) ||
               (IsCheckVisible && IsCheckValid));

        #region Amount validation

        /// <summary>
        /// Zero and negative amounts are rejected.
        /// </summary>
        public bool IsAmountValid => Amount > decimal.Zero;
        public bool IsAmountErrorVisible => IsShowingErrorsEnabled && !IsAmountValid;

        #endregion

        #region Payment type validationw

        public bool IsPaymentMethodSelected => IsCheckVisible || IsBaVisible || IsCCVisible;
        public bool IsPaymentMethodErrorVisible => IsShowingErrorsEnabled && !IsPaymentMethodSelected;
        
        #endregion

        #region Check number validation
        
        /// <summary>
        /// Null is invalid; any three or more characters pass.
        /// </summary>
        bool IsCheckValid => CheckNumber?.Length >= 3;
        public bool IsCheckNumberErrorVisible => IsCheckVisible && IsShowingErrorsEnabled && !IsCheckValid;

        #endregion

        #region Acc number and routing number validation

        /// <summary>
        /// A recognised saved account skips the account and routing checks.
        /// </summary>
        bool IsBaValid()
            => IsExistingBa || IsAccountNumberValid && IsRoutingNumberValid;

        /// <summary>
        /// Account needs at least four characters and routing exactly nine; only length is checked,
        /// not digits.
        /// </summary>
        public bool IsAccountNumberValid => AccountNumber?.Length >= 4;
        public bool IsAccountNumberErrorVisible => IsBaVisible && IsShowingErrorsEnabled &&
                                                   !IsExistingBa && !IsAccountNumberValid;

        public bool IsRoutingNumberValid => RoutingNumber?.Length == 9;
        public bool IsRoutingNumberErrorVisible => IsBaVisible && IsShowingErrorsEnabled &&
                                                   !IsExistingBa && !IsRoutingNumberValid;
        #endregion

        #region Cerdit Card validation

        public bool ShowCCErrors
        {
            get => showCCErrors;
            set
            {
                if (showCCErrors == value) return;
                showCCErrors = value;
                NotifyPropertyChanged(nameof(IsValidationCCErrorEnabled));
                NotifyPropertyChanged(nameof(IsCCHolderErrorVisible));
                NotifyPropertyChanged(nameof(IsCCNumberErrorVisible));
                NotifyPropertyChanged(nameof(IsCCDateErrorVisible));
                NotifyPropertyChanged(nameof(IsCvvErrorVisible));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// ShowCCErrors is forced on before evaluation and left on only when the card fails, so
        /// card errors show once validation has run and failed. A saved-card match passes without
        /// checking the other fields.
        /// </summary>
        bool IsCCValid()
        {
            ShowCCErrors = true;
            var result = IsExistingCC || IsCCHolderValid && CCNumberIsValid() &&
                         IsValidExpirationDate && IsCvvValid;
            ShowCCErrors = !result;
            return result;
        }

        /// <summary>
        /// Each card error flag goes through this gate: card type, manual entry, a failed submit, a
        /// failed card validation and no saved-card match.
        /// </summary>
        bool IsValidationCCErrorEnabled =>
            IsCCVisible && IsShowingErrorsEnabled && IsManually && ShowCCErrors && !IsExistingCC;

        public bool IsCCHolderValid => !string.IsNullOrEmpty(CCHolder);
        public bool IsCCHolderErrorVisible => IsValidationCCErrorEnabled && !IsCCHolderValid;

        /// <summary>
        /// An empty number fails; a saved-card match passes without the Luhn check.
        /// </summary>
        bool CCNumberIsValid()
        {
            return !string.IsNullOrEmpty(CCNumber) && (GetIsMatchExistingCCPayment(CCNumber) || IsValidCreditCardNumberLuhnAlgorithm(CCNumber));
        }

        /// <summary>
        /// Spaces are removed first. The loop walks from the last digit leftward adding each digit,
        /// and for every second digit from the right, starting with the second-to-last where (i -
        /// Length) is even, also adds dbltbl[curr], which turns the digit into the digit sum of its
        /// double: 7 + (-2) = 5, the digit sum of 14. For "18": 8, then 1 + 1, total 10, valid. Any
        /// exception, such as an index outside the table, returns false.
        /// </summary>
        bool IsValidCreditCardNumberLuhnAlgorithm(string number)
        {
            number = number?.Replace(" ", string.Empty);
            if (!string.IsNullOrWhiteSpace(number) && !number.Contains("*"))
            {
                try
                {
                    int[] dbltbl = { 0, 1, 2, 3, 4, -4, -3, -2, -1, 0 };
                    int total = 0;
                    char[] chars = number.ToCharArray();

                    for (int i = chars.Length - 1; i > -1; i--)
                    {
                        int curr = (int)(chars[i] - '0');
                        total += curr;
                        if ((i - chars.Length) % 2 == 0)
                            total += dbltbl[curr];
                    }
                    return (total % 10 == 0);
                }
                catch (Exception)
                {
                    return false;
                }

            }
            else if (IsCardReader)
            {
                return true;
            }

            return false;

        }
        public bool IsCCNumberErrorVisible => IsValidationCCErrorEnabled && !CCNumberIsValid();

        /// <summary>
        /// Needs a two-character month in 1 to 12, a two-character year, and a date not before the
        /// current month.
        /// </summary>
        bool IsValidExpirationDate => CcMonthFormatValid && CcMonthValid && CcYearValid && !IsCcDateInvalidOrExpired;

        /// <summary>
        /// True when either part is empty, a parse fails (the failed parse leaves 0 and the
        /// DateTime constructor throws), or the first of the card's month is before the first of
        /// the current month; the card's own month still counts as valid. The year is read as "20"
        /// plus CCYear.
        /// </summary>
        bool IsCcDateInvalidOrExpired
        {
            get
            {
                var inputYear = 0;
                var inputMonth = 0;
                try
                {
                    if (!string.IsNullOrEmpty(CCYear) && !string.IsNullOrEmpty(CCMonth))
                    {
                        int.TryParse("20" + CCYear, out inputYear);
                        int.TryParse(CCMonth, out inputMonth);
                        var creditCardDate = new DateTime(inputYear, inputMonth, 1);
                        var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                        return creditCardDate < today;
                    }
                }
                catch (Exception)
                {
                }

                return true;
            }
        }
        /// <summary>
        /// Any non-empty date message shows the date error.
        /// </summary>
        public bool IsCCDateErrorVisible => IsValidationCCErrorEnabled && CreditCardErrorMessage?.Length > 0;
        bool CcMonthFormatValid => CCMonth?.Length == 2;
        /// <summary>
        /// Parsed only after the two-character check. Non-digit characters count as out of
        /// range.
        /// </summary>
        bool CcMonthValid => CcMonthFormatValid && int.TryParse(CCMonth, out var month) && month > 0 && month <= 12;
        /// <summary>
        /// Only length is checked here; a non-digit year then fails in IsCcDateInvalidOrExpired.
        /// </summary>
        bool CcYearValid => CCYear?.Length == 2;

        /// <summary>
        /// Reports the first failing check in order: month format, month range, year format, then
        /// expiry; empty text means the date passes.
        /// </summary>
        public string CreditCardErrorMessage
        {
            get
            {
                if (CcMonthFormatValid)
                {
                    if (CcMonthValid)
                    {
                        if (CcYearValid)
                        {
                            if (IsValidExpirationDate)
                            {
                                return string.Empty;
                            }

                            return Texts.AddPaymentExpirationDateRequired;
                        }
                        else
                        {
                            return Texts.AddPaymentExpirationDateYearFormat;
                        }
                    }
                    else
                    {
                        return Texts.AddPaymentExpirationDateMonthRange;
                    }
                }
                else
                {
                    return Texts.AddPaymentExpirationDateMonthFormat;
                }

            }
        }

        /// <summary>
        /// The trimmed code must be exactly three characters, so a four-character code fails.
        /// </summary>
        public bool IsCvvValid => CVV?.Trim()?.Length == 3;
        public bool IsCvvErrorVisible => IsValidationCCErrorEnabled && !IsCvvValid;

        #endregion

        /// <summary>
        /// Formats the resource text with the current Amount; NextCommand shows it as the yes/no
        /// question when the amount was changed.
        /// </summary>
        public string DifferentAmountsMessage
        {
            get { return string.Format(TelnoTor.Mobile.MelleMex.Resources.Texts.AddPaymentEnteredAmountDifferentThanAmountDueJob, this.Amount); }
        }
        

        #endregion
    }
}
