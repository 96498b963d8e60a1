using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// Payment variant of the job signature page. It takes its amount from the payment model, can
    /// be opened read-only and calls a caller-supplied callback after the signature is saved.
    /// </summary>
    class JobSignaturePaymentViewModel : JobSignatureViewModel
    {
        Action onSignatureDone;
        JobPaymentModel jobPayment;

        public override string PageTitle => Texts.JobSignaturePaymentSignature;

        public override string ToolbarItemText => Texts.ButtonSubmit;

        public override JobSignatureTypeEnum JobSignatureType => JobSignatureTypeEnum.PMT;

        public override bool IsCanNotSignSwitchVisible => false;

        public override bool IsPaymentHeaderVisible => true;

        /// <summary>
        /// In read-only mode IsEnabled is false, which disables the toolbar button whatever the
        /// base decides.
        /// </summary>
        public override bool IsToolbarButtonEnabled => IsEnabled && base.IsToolbarButtonEnabled;

        public JobSignaturePaymentViewModel(TechJobModel job, JobPaymentModel jobPaymentModel, Action onSignatureDone, bool isReadOnly = false) : base(job)
        {
            PaymentAmount = jobPaymentModel.Amount;
            jobPayment = jobPaymentModel;
            this.onSignatureDone = onSignatureDone;
            IsEnabled = !isReadOnly;
        }

        protected override async Task SaveSignature()
        {
            // The callback runs only after the base save finishes. If the save throws, the
            // callback is not called.
            await base.SaveSignature();
            onSignatureDone?.Invoke();
        }

        /// <summary>
        /// Payment signatures always use sequence number 0.
        /// </summary>
        protected override int SeqNo => 0;
    }
}
