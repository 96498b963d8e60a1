/*
 * Shows the payments recorded for a job and lets the technician add a payment or open a payment
 * signature. GetLocalData caches the job's stored payments. GetRemoteData checks whether payments
 * are enabled and fetches the job's payments from the server. LoadData waits for
 * GetSyncedDataAsync, then RefreshPayments picks the remote payments when any exist and the local
 * ones otherwise. The chosen payments are mapped to UI models, tagged with a signed flag from
 * stored signatures, and assigned on the main thread.
 */
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Payments
{
    class JobPaymentsViewModel : JobStateBaseViewModel
    {
        #region Private Members

        /// <summary>
        /// Payments read from local storage for this job; they are shown only when the remote list
        /// is null or empty.
        /// </summary>
        List<JobPaymentModel> localPayments;
        /// <summary>
        /// Payments fetched from the server for this job; when this list is non-empty it takes
        /// precedence over the local one.
        /// </summary>
        List<JobPayment> remotePayments;
        /// <summary>
        /// Supplies TotalAmountDue to the add-payment page; with no billing summary the add command
        /// does nothing.
        /// </summary>
        private BillingSummary billingSummary;
        private List<JobPaymentUiModel> _payments;
        private bool _isAddPaymentVisible;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="JobPaymentsViewModel"/> class.
        /// </summary>
        /// <param name="job">Job.</param>
        /// <param name="billing">Billing summary.</param>
        public JobPaymentsViewModel(TechJobModel job, BillingSummary billing)
        {
            this.techJob = job;
#pragma warning disable 4014
            this.billingSummary = billing;
            // LoadData is started without being awaited, so the constructor returns before any
            // payments are loaded.
            LoadData();
#pragma warning restore 4014
        }
        #endregion

        private async Task LoadData()
        {
            // The continuation runs only after the synced-data task completes. It then rebuilds
            // the payment list and re-raises NoPayments, which also depends on IsBusy.
            await GetSyncedDataAsync().ContinueWith(async ta =>
            {
                await RefreshPayments();
                NotifyPropertyChanged(nameof(NoPayments));
            });
        }

        #region Protected Members

        /// <summary>
        /// Gets a value indicating the start a synced data.
        /// </summary>
        /// <value><c>true</c></value>
        protected override bool ShouldStartSyncProgress => true;

        /// <summary>
        /// Gets or sets the collection of payments.
        /// </summary>
        /// <value>The payments.</value>
        public List<JobPaymentUiModel> Payments
        {
            get => _payments;
            set
            {
                if (Equals(Payments, value))
                {
                    return;
                }
                _payments = value;
                // NoPayments is derived from this list, so bindings are told it may have changed
                // too.
                NotifyPropertyChanged(nameof(NoPayments));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether there are payments for this job.
        /// </summary>
        /// <value><c>true</c> if payments list is null or empty otherwise <c>false</c>.</value>
        public bool NoPayments => !IsBusy && (Payments == null || Payments.Count == 0);

        /// <summary>
        /// Gets the command to add a new payment.
        /// </summary>
        /// <value>The <see cref="ICommand"/> command to add payments.</value>
        public ICommand AddPaymentCommand
        {
            get
            {
                // A new command is built on every read. The IsAddPaymentVisible setter raises a
                // change for this property, so bindings fetch a command with a fresh can-execute
                // state.
                return GetThrottledCommand(async () =>
               {
                   if (billingSummary != null)
#pragma warning disable CS4014
                       await ShowModalNavViewModelAsync<AddPaymentViewModel>(
                           GetOnClosePageAction(ActionTitleConsts.AddPayment.Text, techJob), techJob,
                           billingSummary.TotalAmountDue);
#pragma warning restore CS4014
               }, () => IsAddPaymentVisible);
            }
        }
        #endregion

        #region Protected Methods

        /// <inheritdoc />
        protected override async Task GetRemoteData(params object[] arg)
        {
            // The flag is fetched off the UI thread and then applied on the main thread because
            // the property raises binding notifications.
            var isAddPaymentVisible = await DependencyResolutionManager.Resolve<IPaymentServiceClient>().IsPaymentEnabled().ConfigureAwait(false);
            InvokeOnMainThread(() => IsAddPaymentVisible = isAddPaymentVisible);

            remotePayments = await JobPaymentsHelper.GetPaymentsForJob(techJob.JobNo).ConfigureAwait(false);
        }

        /// <summary>
        /// Refreshes the payments.
        /// </summary>
        private async Task RefreshPayments()
        {
            var payments = new List<JobPaymentModel>();
            // When remote payments are present, a new empty list is handed to the helper together
            // with them, and that list is what gets displayed. When there are none, the local
            // payments are shown instead.
            if (remotePayments?.Any() ?? false)
                await JobPaymentsHelper.UpdateLocalPayments(remotePayments, payments).ConfigureAwait(false);
            else
                payments = localPayments;

            await SetPayments(payments).ConfigureAwait(false);
        }

        private async Task SetPayments(List<JobPaymentModel> payments)
        {
            // Each payment is mapped on its own. Payments is then replaced as a whole on the main
            // thread, so the setter's notifications fire.
            var uiPayments = payments.Select(p => Mapper.Map<JobPaymentUiModel>(p)).ToList();
            await SetIsSignedForPayments(uiPayments).ConfigureAwait(false);
            InvokeOnMainThread(() => Payments = uiPayments);
        }

        private static async Task SetIsSignedForPayments(List<JobPaymentUiModel> uiPayments)
        {
            var signatures = await App.DataClient.Get<SignatureModel>();
            foreach (var payment in uiPayments)
            {
                // The match uses only the job number, sequence number 0 and the PMT signature
                // type, so all payments sharing a job number get the same flag. For example, one
                // PMT signature with SeqNo 0 for job 42 marks every payment of job 42 as signed.
                payment.IsSigned = signatures.Where(s =>
                                                s.JobNo == payment.JobNo &&
                                                s.SeqNo == 0 &&
                                                s.JobSignatureType ==
                                                Helper.JobSignatureTypeEnum.PMT.ToString())
                                            .Any();
            }
        }

        /// <summary>
        /// Gets the local data (sqlite.)
        /// </summary>
        /// <returns>A task.</returns>
        /// <param name="arg">Arguments.</param>
        protected override async Task GetLocalData(params object[] arg)
        {
            // Only rows for the current job are read; they are cached in localPayments for
            // RefreshPayments.
            var sqlPayments = await StorageClient.Get<JobPaymentModel>(p => p.JobNo == techJob.JobNo).ConfigureAwait(false);
            localPayments = sqlPayments;
        }

        /// <summary>
        /// Gets a value indicating whether payment adding should be visible.
        /// </summary>
        /// <value><c>true</c> if is visible; otherwise, <c>false</c>.</value>
        public bool IsAddPaymentVisible
        {
            get => _isAddPaymentVisible;
            set
            {
                // Skipping unchanged values avoids redundant notifications, including the one that
                // makes bindings re-read AddPaymentCommand.
                if (_isAddPaymentVisible == value)
                    return;
                _isAddPaymentVisible = value;
                NotifyPropertyChanged(nameof(AddPaymentCommand));
                NotifyPropertyChanged();
            }
        }

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            // The action name and job are ignored, so closing the page always reruns the full
            // load.
            return async args =>
            {
                await LoadData();
            };
        }
        public ICommand SignatureCommand
        {
            get
            {
                return GetThrottledCommand(async jp =>
                {
                    // The command parameter is cast to a payment. Anything else becomes null,
                    // which opens the signature page with no payment and the signed flag false.
                    var canView = jp as JobPaymentModel;
                    await ShowModalNavViewModelAsync<JobSignaturePaymentViewModel>(null,
                        techJob, canView, new Action(async () =>
                        {
                            // After the signature page calls back, the current UI payments are
                            // converted back to JobPaymentModel and passed through SetPayments
                            // again. This recomputes their signed flags from stored signatures.
                            await SetPayments(Payments.Select(p => (JobPaymentModel)p).ToList());
                        }), canView?.IsSigned ?? false);
                });
            }
        }
        #endregion
    }
}
