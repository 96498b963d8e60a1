/*
 * Collects a customer's signature, both as an image string and as drawn points, or, when the
 * customer cannot sign, a required comment, and submits it for the current job. The toolbar
 * command calls OnToolbarItemTapped, which runs Submit by default. Submit either posts the comment
 * and navigates back, or calls SendSignature, which validates, asks the user to accept the terms,
 * posts the signature, closes the modal and saves the points locally once the post task ends.
 * LoadSignature restores the newest stored points for the same job, sequence number and signature
 * type. Subclasses can change the signature type, toolbar behaviour, SeqNo and persistence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class JobSignatureViewModel : JobStateBaseViewModel
    {
        /// <summary>
        /// Backing field for the stored local record that holds the serialized points;
        /// LoadSignature and SaveSignature set it.
        /// </summary>
        SignatureModel _signature;

        protected SignatureModel Signature
        {
            get => _signature;
            set
            {
                if (Equals(_signature, value))
                    return;
                _signature = value;
                NotifyPropertyChanged();
            }
        }

        private ICommand _toolbarItemCommand;
        private bool _isSubmitVisible = true;
        private bool _isEnabled = true;
        private bool _hasShowBackButton = true;
        private bool _isCanNotSign;
        private string _signatureComment;
        private string _customerSignature;
        private IEnumerable<Point> _signaturePoints;
        private decimal _paymentAmount;

        public virtual bool IsCanNotSignSwitchVisible => true;
        public virtual string ToolbarItemText => Resources.Texts.ButtonDone;
        public virtual string PageTitle { get; } = Resources.Texts.JobSignatureTitle;

        /// <summary>
        /// True for a null, empty or whitespace-only CustomerSignature; IsToolbarButtonEnabled and
        /// SendSignature both use it.
        /// </summary>
        protected bool IsEmptySignature
        {
            get => string.IsNullOrWhiteSpace(CustomerSignature);
        }

        /// <summary>
        /// Created once on first read; its can-execute delegate reads IsToolbarButtonEnabled, which
        /// is why the CanNotSign and CustomerSignature setters call ChangeCanExecute.
        /// </summary>
        public ICommand ToolbarItemCommand => _toolbarItemCommand ??= GetThrottledCommand(async () => await OnToolbarItemTapped(), () => IsToolbarButtonEnabled);
        public bool IsSubmitVisible
        {
            get => _isSubmitVisible;
            protected set
            {
                if (_isSubmitVisible == value) return;
                _isSubmitVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            protected set
            {
                if (_isEnabled == value) return;
                _isEnabled = value;
                NotifyPropertyChanged();
            }
        }

        public bool HasShowBackButton
        {
            get => _hasShowBackButton;
            set
            {
                if (_hasShowBackButton == value) return;
                _hasShowBackButton = value;
                NotifyPropertyChanged();
            }
        }

        protected virtual Task<bool> OnToolbarItemTapped()
        {
            return Submit();
        }

        public virtual JobSignatureTypeEnum JobSignatureType => JobSignatureTypeEnum.JOB;

        /// <summary>
        /// Turning this on enables the toolbar button without a signature and makes Submit take the
        /// comment path instead of sending a signature.
        /// </summary>
        public bool CanNotSign
        {
            get => _isCanNotSign;
            set
            {
                if (_isCanNotSign == value)return;
                _isCanNotSign = value;
                NotifyPropertyChanged(nameof(IsToolbarButtonEnabled));
                NotifyPropertyChanged(nameof(ToolbarItemCommand));
                NotifyPropertyChanged(nameof(CanNotSign));
                (ToolbarItemCommand as Command)?.ChangeCanExecute();
            }
        }

        public string SignatureComment
        {
            get => _signatureComment;
            set
            {
                if (string.Equals(_signatureComment, value, StringComparison.Ordinal)) return;
                _signatureComment = value;
                NotifyPropertyChanged();
            }
        }

		/// <summary>
		/// The signature image string, posted as base64ImgString; changing it re-raises every
		/// property derived from it, including ToolbarItemText, whose overrides may depend on the
		/// signature.
		/// </summary>
		public string CustomerSignature
		{
			get => _customerSignature;
			set
			{
				if (string.Equals(_customerSignature, value, StringComparison.Ordinal)) return;
				_customerSignature = value;
                NotifyPropertyChanged(nameof(IsEmptySignature));
                NotifyPropertyChanged(nameof(IsToolbarButtonEnabled));
                NotifyPropertyChanged(nameof(ToolbarItemCommand));
                NotifyPropertyChanged(nameof(ToolbarItemText));
                NotifyPropertyChanged(nameof(CustomerSignature));
				(ToolbarItemCommand as Command)?.ChangeCanExecute();
			}
		}
		/// <summary>
		/// Drawn points, saved as JSON by SaveSignature and restored by LoadSignature; Equals on a
		/// list compares references, so a new list with the same points still raises a
		/// notification.
		/// </summary>
		public IEnumerable<Point> SignaturePoints
		{
			get => _signaturePoints;
			set
			{
				if (Equals(SignaturePoints, value)) return;
                _signaturePoints = value;
                NotifyPropertyChanged();
            }
		}

        /// <summary>
        /// Example: with an empty signature and CanNotSign false, the button is disabled; a
        /// non-blank signature or CanNotSign true enables it.
        /// </summary>
        public virtual bool IsToolbarButtonEnabled => !IsEmptySignature || CanNotSign;

        public virtual bool IsPaymentHeaderVisible => false;

        public decimal PaymentAmount
        {
            get => _paymentAmount;
            set
            {
                if (decimal.Equals(_paymentAmount, value))
                    return;
                _paymentAmount = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// techJob comes from the base class and supplies JobNo and seqNo for every record this
        /// view model posts or stores.
        /// </summary>
        public JobSignatureViewModel(TechJobModel job)
        {
            techJob = job;
        }

        /// <summary>
        /// Returns true only when the comment or signature path succeeds; any exception is reported
        /// and shown as an alert, and the finally block clears IsBusy on every path.
        /// </summary>
        public async Task<bool> Submit()
        {
            try
            {
                if (CanNotSign)
                {
                    // A comment is required when the customer cannot sign; the alert appears
                    // before IsBusy is set.
                    if (string.IsNullOrWhiteSpace(SignatureComment))
                    {
                        await PopupService.ShowAlert(Resources.Texts.JobSignatureCommentsRequired);
                        return false;
                    }

                    IsBusy = true;
                    await OnCanNotSign();
                    await BackAsync();
                    return true;
                }

                IsBusy = true;
                return await SendSignature(CustomerSignature);
            }
            catch (Exception exception)
            {
                ReportService.Report(exception);
                await PopupService.ShowAlert(Resources.Texts.JobSignatureErrorWhileProcessingSignature);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The dialog result decides the flow: false, meaning declined, makes SendSignature stop
        /// without posting.
        /// </summary>
        protected virtual async Task<bool> ShowTermsAndConditions()
        {
            return await PopupService.ShowDialog(Resources.Texts.JobSignatureTermsAndConditions,
                Resources.Texts.JobSignatureTermsAndConditionsDescription, Resources.Texts.JobSignatureAccept, Resources.Texts.JobSignatureDecline);
        }

        /// <summary>
        /// Posts the comment keyed by the job's JobNo and seqNo, with visibility taken from
        /// GetDefaultCommentsPublicValue.
        /// </summary>
        private async Task SendComment()
        {
            var postService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
			var comment = new JobCommentLocal
			{
				JobNo = techJob.JobNo,
				seqNo = techJob.seqNo,
                IsPublic = GetDefaultCommentsPublicValue,
                comment = SignatureComment
			};
			await postService.PostObjectTask(comment,
					PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false);
        }
        private async Task<bool> SendSignature(string signatureString)
        {
            // Repeats the check behind the button's enabled state, so a direct call without a
            // signature still stops here.
            if (IsEmptySignature && !CanNotSign)
            {
                await PopupService.ShowAlert(Resources.Texts.JobSignatureSignatureIsRequired);
                return false;
            }

            if (!await ShowTermsAndConditions())
                return false;

            // Checked after the terms dialog, so an empty string is reported only after the user
            // has accepted the terms.
            if (string.IsNullOrEmpty(signatureString))
            {
                await PopupService.ShowAlert(Resources.Texts.JobSignatureErrorWhileProcessingSignature);
                return false;
            }

			// Uses the overridable SeqNo, whereas SendComment reads techJob.seqNo directly.
			var signature = new JobSignatureLocal
			{
				JobNo = techJob.JobNo,
				seqNo = SeqNo,
				JobSignatureType = JobSignatureType.ToString(),
				base64ImgString = signatureString
			};

            var postService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
			// The post is not awaited: the modal closes at once, and SaveSignature runs in the
			// continuation after the post task has finished.
			postService.PostObjectTask(signature,
					PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false).ContinueWith(async ta =>
					{
						if (!ta.IsCompleted)
						{
							return;
						}

						await SaveSignature();
					});
            // Returns true once the modal closes, which can be before the points are saved.
            await CloseModalAsync();
			return true;
        }

        /// <summary>
        /// Saves nothing when there are no points; otherwise it reuses the newest matching record
        /// from GetSignature or builds one with the same job, sequence and type key, then stores
        /// the JSON points on it.
        /// </summary>
        protected virtual async Task SaveSignature()
        {
            if (SignaturePoints is null || !SignaturePoints.Any()) return;

            string pointsSerialized = JsonConvert.SerializeObject(SignaturePoints);
            Signature = await GetSignature() ?? new SignatureModel
            {
                JobNo = techJob.JobNo,
                SeqNo = SeqNo,
                JobSignatureType = JobSignatureType.ToString(),
            };
            Signature.PointsSerialized = pointsSerialized;
            await App.DataClient.Save(Signature);
        }

        /// <summary>
        /// Does nothing without a job; SignaturePoints is assigned only when the stored JSON is
        /// non-blank, so any existing points stay otherwise.
        /// </summary>
        public async Task LoadSignature()
        {
            if (techJob == null)
                return;
            Signature = await GetSignature();
            if (!string.IsNullOrWhiteSpace(Signature?.PointsSerialized))
                SignaturePoints = JsonConvert.DeserializeObject<List<Point>>(Signature.PointsSerialized);
        }

        /// <summary>
        /// Queries by JobNo, SeqNo and type string, takes the highest Id first, and picks the first
        /// record whose trimmed points text is longer than 3 characters; for example, a record
        /// holding "[]" (length 2) or null is skipped and an older one is tried.
        /// </summary>
        protected virtual async Task<SignatureModel> GetSignature()
        {
            var signatureType = JobSignatureType.ToString();
            var orderedSignatures = (await App.DataClient.Get<SignatureModel>(s =>
                     s.JobNo == techJob.JobNo
                     && s.SeqNo == SeqNo
                     && s.JobSignatureType == signatureType
            ))
            .OrderByDescending(s => s.Id);
            return orderedSignatures?.FirstOrDefault(s => (s.PointsSerialized?.Trim()?.Length ?? 0) > 3);
        }

        /// <summary>
        /// Falls back to 0 when there is no job.
        /// </summary>
        protected virtual int SeqNo => techJob?.seqNo ?? 0;

        /// <summary>
        /// By default only posts the comment; Submit then navigates back.
        /// </summary>
        protected virtual async Task OnCanNotSign()
        {
            await SendComment();
        }
	}
}
