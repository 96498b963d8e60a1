/*
 * Loads and shows a job's billing summary, its parts and how many payments it has, and hides extra
 * detail behind a PIN check. The constructor reads the stored visibility settings and starts a
 * sync through LoadData, which hands off to the base GetSyncedDataAsync. The GetRemoteData and
 * GetLocalData overrides do the fetching and reading. The remotePayments field is shared state:
 * GetRemoteData fills it and GetPaymentsCount passes it to JobPaymentsHelper. Opening the payment
 * pages sets a flag so that LoadDataIfScheduled reloads on return. The detail toggle steps through
 * Simple, Detailed and All, and each step is written back to the visibility manager's model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.JobParts;
using TelnoTor.Mobile.MelleMex.ViewModels.Payments;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
	internal class BillingSummaryViewModel : JobStateBaseViewModel
	{
		private BillingSummary _billingSummary;
		/// <summary>
		/// Copied from the visibility manager model at construction. Once it is true,
		/// ChangeVisibilityOption skips the PIN prompt and InitUserPassword skips loading the
		/// password.
		/// </summary>
		private bool _pinEntered;
		private List<JobPartUiModel> _jobParts;
		private int _paymentsCount;
		private bool _isAllContentVisible;
		private bool _isDetailsContentVisible;
		/// <summary>
		/// Password from the stored last login for App.empNo, which the entered PIN is compared
		/// against. It stays null when no such row exists.
		/// </summary>
		private string _userPassword;
		private string _changeStateButtonTitle = Texts.ShowDetails;
		/// <summary>
		/// Current step of the toggle cycle, kept alongside BillingSummaryMode in the manager
		/// model.
		/// </summary>
		private BillingSummaryVisibility _visibilityStatus;
		private bool isReloadingScheduled;
		/// <summary>
		/// Null until GetRemoteData has run, and passed as-is to
		/// JobPaymentsHelper.UpdateLocalPayments.
		/// </summary>
		private List<JobPayment> remotePayments = null;

		public BillingSummary billingSummary
		{
			get => _billingSummary;
			set
			{
				// Assigning the same summary again raises no change notification.
				if (Equals(_billingSummary, value))
				{
					return;
				}
				_billingSummary = value;
				NotifyPropertyChanged(nameof(billingSummary));
			}
		}

		public List<JobPartUiModel> JobParts
		{
			get => _jobParts;
			set
			{
				if (Equals(JobParts, value))
				{
					return;
				}
				_jobParts = value;
				NotifyPropertyChanged(nameof(JobParts));
			}
		}

		public int PaymentsCount
		{
			get => _paymentsCount;
			private set
			{
				if (_paymentsCount == value)
				{
					return;
				}
				_paymentsCount = value;
				// IsAnyPayments, IsAddPaymentVisible and AnyPaymentsCheckmark are computed from
				// PaymentsCount, so their notifications are raised here.
				NotifyPropertyChanged(nameof(IsAnyPayments));
				NotifyPropertyChanged(nameof(IsAddPaymentVisible));
				NotifyPropertyChanged(nameof(AnyPaymentsCheckmark));
				NotifyPropertyChanged(nameof(PaymentsCount));
			}
		}

		public bool IsAllContentVisible
		{
			get => _isAllContentVisible;
			set
			{
				if (_isAllContentVisible == value)
				{
					return;
				}
				_isAllContentVisible = value;
				NotifyPropertyChanged(nameof(IsAllContentVisible));
			}
		}

		public bool IsDetailsContentVisible
		{
			get => _isDetailsContentVisible;
			set
			{
				if (_isDetailsContentVisible == value)
				{
					return;
				}
				_isDetailsContentVisible = value;
				NotifyPropertyChanged(nameof(IsDetailsContentVisible));
			}
		}

		public bool IsAnyPayments => PaymentsCount > 0;

        public bool IsPriceSectionVisible => techJob.PriceIsVisible;

		/// <summary>
		/// The add button shows only for a job with no payments, and never for a demo user.
		/// </summary>
		public bool IsAddPaymentVisible => IsAnyPayments == false && (Configuration.ClientOptions.IsDemoUser == false);

		public string AnyPaymentsCheckmark => IsAnyPayments ? "✔" : "✘";

		public string ChangeStateButtonTitle
		{
			get => _changeStateButtonTitle;
			set
			{
				if (string.Equals(_changeStateButtonTitle, value, StringComparison.Ordinal))
				{
					return;
				}
				_changeStateButtonTitle = value;
				NotifyPropertyChanged(nameof(ChangeStateButtonTitle));
			}
		}

		public BillingSummaryViewModel(TechJobModel job)
		{
			techJob = job;
			// The manager has to be resolved before InitVisibilityFields, which reads its model.
			this._billingSummaryVisibilityManager = DependencyService.Resolve<IBillingSummaryVisibilityManager>();
			InitVisibilityFields();
			this.ChangeVisibilityOptionCommand = GetThrottledCommand(async () => await ChangeVisibilityOption());
			// The task from LoadData is not awaited, so the constructor returns before any data
			// arrives.
			LoadData();
		}

		//This is needed for when we need to perform schedule update while this page is in nav stack and is hidden
		public async Task LoadDataIfScheduled()
		{
			if (isReloadingScheduled)
			{
				await LoadData();
				// The flag is cleared only after LoadData completes. If LoadData throws, the flag
				// stays set and the next call tries again.
				isReloadingScheduled = false;
			}
		}

		/// <summary>
		/// This is called when we know something will change that might affect remote payments
		/// Ex: When we add a new payment (It might be downloaded the next time this page is loaded and not during the loading)
		/// Ex: When we visit the JobPaymentsViewModel it might update remote payment data
		/// So the next time we are here we need to update the remote data
		/// </summary>
		private void ScheduleLoadData()
		{
			isReloadingScheduled = true;
		}

		private async Task LoadData()
		{
			await GetSyncedDataAsync(techJob.JobNo);
		}
		protected override bool ShouldStartSyncProgress => true;
		
		protected override async Task GetRemoteData(params object[] arg)
		{
			var billingSummary = await DependencyResolutionManager.Resolve<IPaymentServiceClient>().GetBillingSummary(techJob.JobNo).ConfigureAwait(false);
			// Setting the summary here enables ShowPayments and AddPaymentCommand, which both do
			// nothing while it is null.
			this.billingSummary = billingSummary;
			var jobParts = await DependencyResolutionManager.Resolve<IJobPartsServiceClient>().GetJobParts(techJob.JobNo).ConfigureAwait(false);
			// Remote parts are saved to storage so that GetLocalParts can read them back.
			await this.StorageClient.SaveAll(jobParts).ConfigureAwait(false);
			var payments = await JobPaymentsHelper.GetPaymentsForJob(techJob.JobNo).ConfigureAwait(false);
			this.remotePayments = payments;
		}

		protected override async Task GetLocalData(params object[] arg)
		{
			// The password is loaded before the parts and the payment count. The count relies on
			// remotePayments being set by GetRemoteData.
			await InitUserPassword();
			await this.GetLocalParts(techJob.JobNo);
			await GetPaymentsCount();
		}

		public async Task GetPaymentsCount()
		{
			List<JobPaymentModel> payments = new List<JobPaymentModel>();
			// The helper fills the empty list. If it adds, say, 3 payments, the count is 3. If it
			// adds none, the count falls back to the stored JobPaymentModel rows for this job.
			await JobPaymentsHelper.UpdateLocalPayments(remotePayments, payments);
			int paymentsCount;
			if (payments.Any())
			{
				paymentsCount = payments.Count;
			}
			else
			{
				paymentsCount = (await StorageClient.Get<JobPaymentModel>(p => p.JobNo == techJob.JobNo).ConfigureAwait(false)).Count;
			}
			// The setter raises notifications that the UI binds to, so it runs on the main thread.
			InvokeOnMainThread(() =>
			{
                this.PaymentsCount = paymentsCount;
			});
		}

		private async Task GetLocalParts(int jobNo)
		{
			try
			{
				var parts = (await StorageClient.GetJobPartsAsync(jobNo).ConfigureAwait(false)).OrderByDescending(x => x.jobline_no);

				var partsUi = Mapper.Map<List<JobPartUiModel>>(parts);

				InvokeOnMainThread(() =>
				{
					JobParts = partsUi;
				});
			}
			catch (Exception e)
			{
				// On failure the error is reported and JobParts keeps its previous value.
				ReportService.Report(e);
			}
		}

		public Action<object[]> OnClose
		{
			get
			{
				// Passed to the add-payment modal as its close callback, so the page syncs again
				// with no arguments.
				return async (args) => { await GetSyncedDataAsync(); };
			}
		}

		public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
		{
            return async (x) => {
				await GetSyncedDataAsync();
			};
		}

		public ICommand ChangeVisibilityOptionCommand { get; }

		public ICommand PaymentsCommand
		{
			get
			{
				return GetThrottledCommand(async () =>
				{
					await ShowPayments();
				});
			}
		}

        private async Task ShowPayments()
        {
            // A null summary means remote data has not loaded yet, so nothing is opened.
            if (billingSummary == null)
            {
                return;
            }

			// The reload is scheduled before navigating, because the payments page may change
			// remote payment data.
			this.ScheduleLoadData();
			await this.ShowViewModelAsync<JobPaymentsViewModel>(techJob, this.billingSummary);

        }

		public ICommand AddPaymentCommand
		{
			get
			{
				return GetThrottledCommand(async () =>
				{
					if (billingSummary != null)
					{
						this.ScheduleLoadData();
						// The modal receives the summary's TotalAmountDue.
						await this.ShowModalNavViewModelAsync<AddPaymentViewModel>(OnClose, techJob, billingSummary.TotalAmountDue);
					}
				});
			}
		}

		public ICommand RecalculateCommand
		{
			get
			{
				return GetThrottledCommand(async () =>
				{
					try
					{
						await PopupService.ShowProgressDialog(Texts.Recalculating, Texts.PopUpLoaderText);

						// The progress dialog is already showing when the offline alert returns
						// early, and the finally block hides it either way.
						if (!isOnline)
						{
							await PopupService.ShowAlert(Texts.BillingSummaryNoInternetConnection, Texts.BillingSummaryUnableToRecalculate,
								Texts.ButtonOkay);
							return;
						}

						var success = await DependencyResolutionManager.Resolve<IJobServiceClient>()
							.Recalculatejob(techJob.JobNo);

						// A failed recalculation still writes a row below, with
						// RecalculatedSuccessfully set to false.
						if (!success)
						{
							await PopupService.ShowAlert(Texts.BillingSummaryRecalculateJobFailedTitle,
								Texts.BillingSummaryRecalculateJobFailedMessage,
								Texts.ButtonOkay);
						}

						var row = new JobRecalculationModel
						{
							JobNo = techJob.JobNo,
							JobSeqNo = techJob.seqNo,
							EmpNo = techJob.EmpNo,
							RecalculatedDate = DateTime.Now,
							Recalculated = true,
							RecalculatedSuccessfully = success
						};

						await _db.Save(row);
                        //Recalculation affects local job parts and payments, so they are reloaded.
                        await this.LoadData();
					}
					catch (Exception e)
					{
						ReportService.Report(e);
					}
					finally
					{
						PopupService.HidePopupPages();
					}
				});
			}
		}

		public ICommand ViewJobPartCommand
		{
			get
			{
				return GetThrottledCommand(async (jobPart) =>
				{
					// Taps are ignored while a load is in progress.
					if (IsProgress)
					{
						return;
					}

					var item = jobPart as JobPartUiModel;
					// The page edits a clone, not the list item itself. IsReadOnly takes the value
					// of CanBeSaved, and editing is turned off.
					var clone = ObjectHelper.Clone(item);
					clone.IsReadOnly = clone.CanBeSaved;
					clone.IsEditable = false;
					await this.ShowViewModelAsync<SingleJobPartViewModel>(techJob, clone);
				});
			}
		}
        private void InitVisibilityFields()
        {
            _pinEntered = _billingSummaryVisibilityManager.Model.BillingSummaryPinEntered;
            // DetailedInfo shows the details section only, while AllInfo shows both the details
            // and the full section.
            IsDetailsContentVisible = _billingSummaryVisibilityManager.Model.BillingSummaryMode == Texts.DetailedInfo ||
                                      _billingSummaryVisibilityManager.Model.BillingSummaryMode == Texts.AllInfo;
            IsAllContentVisible = _billingSummaryVisibilityManager.Model.BillingSummaryMode == Texts.AllInfo;
            ChangeStateButtonTitle = DefineChangeStateButtonText();
            _visibilityStatus = DefineVisibilityStatus();
        }

        /// <summary>
        /// With the PIN entered, the button shows ShowMore in Detailed mode and ShowLess otherwise.
        /// Without it, the button shows ShowDetails.
        /// </summary>
        private string DefineChangeStateButtonText()
        {
            if (_pinEntered)
            {
                return _billingSummaryVisibilityManager.Model.BillingSummaryMode == Texts.DetailedInfo 
                        ? Texts.ShowMore : Texts.ShowLess;
            }
            return Texts.ShowDetails;
        }

        private BillingSummaryVisibility DefineVisibilityStatus()
        {
            if (_pinEntered)
            {
                return _billingSummaryVisibilityManager.Model.BillingSummaryMode == Texts.DetailedInfo
                        ? BillingSummaryVisibility.Detailed : BillingSummaryVisibility.All;
            }
            return BillingSummaryVisibility.Simple;
        }

        private async Task InitUserPassword()
        {
            // The password is needed only for the PIN check, which is skipped once the PIN has
            // been entered.
            if(_pinEntered)
            {
                return;
            }
            var lastLogins = await StorageClient.Get<LastLoginModel>(x => x.EmployeeNumber == App.empNo);

            if (lastLogins != null && lastLogins.Count > 0)
            {
                // Only the first matching login row is used.
                _userPassword = lastLogins.FirstOrDefault().Password;
            }
        }

        private async Task ChangeVisibilityOption()
        {
            if (_pinEntered)
            {
                SetVisibilityState();
            }
            else
            {
                // If the entry is cancelled, nothing happens. A wrong PIN shows an alert and the
                // state is left as it was. A matching PIN advances the view and stores the PIN
                // flag.
                await PopupService.ShowEntry(Texts.EnterPIN, Texts.FixedTitleEditorTapToEnter, Texts.ButtonOK, Texts.ButtonCancel, (pinResult, pin) =>
                {
                    if (!pinResult) return;
                    if (pin != _userPassword)
                    {
                        PopupService.ShowAlert(Texts.IncorrectPin);
                        return;
                    }
                    SetVisibilityState();

                    // The chained assignment sets both the local flag and the persisted model flag
                    // to true.
                    _billingSummaryVisibilityManager.Model.BillingSummaryPinEntered = _pinEntered = true;
                });
            }
        }

        /// <summary>
        /// The cycle is Simple to Detailed, Detailed to All, and All back to Detailed. It never
        /// returns to Simple, and IsDetailsContentVisible is never set back to false here.
        /// </summary>
        private void SetVisibilityState()
        {
            if (_visibilityStatus == BillingSummaryVisibility.Simple)
            {
                IsDetailsContentVisible = true;
                ChangeStateButtonTitle = Texts.ShowMore;
                _visibilityStatus = BillingSummaryVisibility.Detailed;
                _billingSummaryVisibilityManager.Model.BillingSummaryMode = Texts.DetailedInfo;
            }
            else if (_visibilityStatus == BillingSummaryVisibility.Detailed)
            {
                IsAllContentVisible = true;
                ChangeStateButtonTitle = Texts.ShowLess;
                _visibilityStatus = BillingSummaryVisibility.All;
                _billingSummaryVisibilityManager.Model.BillingSummaryMode = Texts.AllInfo;
            }
            else if (_visibilityStatus == BillingSummaryVisibility.All)
            {
                IsAllContentVisible = false;
                ChangeStateButtonTitle = Texts.ShowMore;
                _visibilityStatus = BillingSummaryVisibility.Detailed;
                _billingSummaryVisibilityManager.Model.BillingSummaryMode = Texts.DetailedInfo;
            }
        }
	}
}
