/*
 * Base view model for choosing the email recipients of a receipt. It loads the customer's
 * addresses from a service, lets the user add a validated address, and enables sending only while
 * it is not busy and at least one address is checked. Whenever the Emails collection is replaced,
 * the collection-changed handler has to be attached again. Derived classes supply the texts and
 * the actual send.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PCLStorage;
using TelnoTor.Mobile.MelleMex.Collections;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Base
{
	public class SendEmailBaseViewModel : BaseViewModel
	{
		ObservableCollectionEx<EmailForReceipt> emails;
		string newEmail;

		public virtual string PageTitle => Texts.BaseSendEmailPageTitle;

		public virtual string TitleHeaderText => Texts.BaseSendEmailTitleHeaderText;

		public virtual string EmailPlaceholder => Texts.BaseSendEmailNewEmail;

		public virtual string SendButtonText => Texts.BaseSendEmailSendEmail;

		public ObservableCollectionEx<EmailForReceipt> Emails
		{
			get => emails;
			set
			{
				if (Equals(Emails, value))
					return;

				emails = value;
				NotifyPropertyChanged(nameof(SendEmailEnabled));
				NotifyPropertyChanged(nameof(AddEmailCommand));
				NotifyPropertyChanged(nameof(Emails));
			}
		}

		/// <summary>
		/// Requires that the view model is not busy and that at least one entry is checked.
		/// Collection changes and the end of loading re-raise this value.
		/// </summary>
		public virtual bool SendEmailEnabled => !IsBusy && Emails.Any(x => x.IsChecked);

		public string NewEmail
		{
			get => newEmail;
			set
			{
				if (string.Equals(newEmail, value, StringComparison.Ordinal))
					return;

				newEmail = value;
				NotifyPropertyChanged(nameof(IsNewEmailValid));
				NotifyPropertyChanged(nameof(AddEmailCommand));
				NotifyPropertyChanged(nameof(NewEmail));
			}
		}

		/// <summary>
		/// The value must be non-empty and match the helper's email pattern.
		/// </summary>
		public bool IsNewEmailValid => !string.IsNullOrEmpty(NewEmail) && EmailValidationHelper.EmailAddress.IsMatch(NewEmail);

		/// <summary>
		/// This getter asks GetThrottledCommand for a command on every read, which is why the
		/// setters raise AddEmailCommand so that bindings fetch it again.
		/// </summary>
		public ICommand AddEmailCommand => GetThrottledCommand(() => OnAddEmailCommand());
		public ICommand SendEmailCommand => GetThrottledCommand(() => OnSendEmailCommandAsync());

		public SendEmailBaseViewModel() : base(null)
		{
			Emails = new ObservableCollectionEx<EmailForReceipt>();
			// The handler keeps SendEmailEnabled current as entries are added or removed.
			Emails.CollectionChanged += EmailsCollectionChanged;
		}

		protected virtual void EmailsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			NotifyPropertyChanged(nameof(SendEmailEnabled));
		}

		protected virtual async Task LoadEmailsAsync()
		{
			// A missing or non-positive customer number stops the load with an alert, before
			// IsBusy is set.
			if (techJob.custNo == null || techJob.custNo <= 0)
			{
				await PopupService.ShowAlert(Texts.BaseSendEmaiInvalidCustomerNumber);
				return;
			}

			try
			{
				IsBusy = true;

				var service = DependencyResolutionManager.Resolve<IMiscServiceClient>();
				// Addresses are looked up by both the customer number and the job's site number.
				var emails = await service.GetCustomerEmailAddressesBySiteNo(techJob.custNo.Value, techJob.SiteNo);

				// Addresses are lower-cased. The new collection replaces the old one, so the
				// handler is attached to it on the next line.
				Emails = new ObservableCollectionEx<EmailForReceipt>(emails.Select(x => new EmailForReceipt { Email = x.ToLowerInvariant() }));
				Emails.CollectionChanged += EmailsCollectionChanged;
			}
			catch (Exception ex)
			{
				ReportService.Report(ex);
			}
			finally
			{
				IsBusy = false;
				// This runs on both success and failure, so the send button reflects the cleared
				// busy state.
				NotifyPropertyChanged(nameof(SendEmailEnabled));
			}
		}

		protected virtual void OnAddEmailCommand()
		{
			if (!IsNewEmailValid)
				return;

			// A manually added address starts out checked, so sending becomes possible at once.
			Emails.Add(new EmailForReceipt { Email = NewEmail, IsChecked = true });
			NotifyPropertyChanged(nameof(SendEmailEnabled));
			// Clearing the input makes IsNewEmailValid false again until a new address is typed.
			NewEmail = string.Empty;
		}

		protected virtual Task OnSendEmailCommandAsync() => throw new NotImplementedException("Should be overriten in inherited class");
	}
}
