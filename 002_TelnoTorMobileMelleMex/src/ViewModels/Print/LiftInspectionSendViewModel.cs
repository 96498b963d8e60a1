/*
 * Collects email addresses for one lift inspection document and posts a request to send it. Typed
 * addresses are checked against a regex, added as checked entries, and the new-address text is
 * cleared. Sending is enabled only while not busy and while at least one entry is checked.
 * Collection changes raise that flag through a handler attached in the constructor. Sending asks
 * for confirmation, joins the checked addresses with commas, posts the request without awaiting
 * it, navigates back and detaches the handler.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Collections;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
    internal class LiftInspectionSendViewModel : BaseViewModel
    {
        private readonly LiftInspectionDoc _currentInspection;
        private readonly IPostDataServiceClient _postDataService;
        private ObservableCollectionEx<EmailForReceipt> _emails;
        private string _newEmail;
    
        public LiftInspectionSendViewModel(TechJobModel job, LiftInspectionDoc inspection)
        {
            techJob = job;
            _currentInspection = inspection;
            _postDataService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
            Emails = new ObservableCollectionEx<EmailForReceipt>();
            // Any add or remove in the list re-raises SendEmailEnabled; this handler is detached
            // after a confirmed send.
            Emails.CollectionChanged += EmailsCollectionChanged;
        }

        public ObservableCollectionEx<EmailForReceipt> Emails
        {
            get => _emails;
            set
            {
                if (Equals(Emails, value))
                {
                    return;
                }

                _emails = value;
                // Replacing the collection raises every property that depends on it, not only
                // Emails itself.
                NotifyPropertyChanged(nameof(SendEmailEnabled));
                NotifyPropertyChanged(nameof(AddEmailCommand));
                NotifyPropertyChanged(nameof(Emails));
            }
        }
        
        public string NewEmail
        {
            get => _newEmail;
            set
            {
                if (string.Equals(_newEmail, value, StringComparison.Ordinal))
                {
                    return;
                }

                _newEmail = value;
                // Each edit re-raises validity and the add command so the view can refresh the add
                // button.
                NotifyPropertyChanged(nameof(IsNewEmailValid));
                NotifyPropertyChanged(nameof(AddEmailCommand));
                NotifyPropertyChanged(nameof(NewEmail));
            }
        }

        /// <summary>
        /// An empty value is rejected before the regex runs.
        /// </summary>
        public bool IsNewEmailValid => !string.IsNullOrEmpty(NewEmail) &&
                                       EmailValidationHelper.EmailAddress.IsMatch(NewEmail);

        public bool SendEmailEnabled => !IsBusy && Emails.Any(x => x.IsChecked);

        /// <summary>
        /// Each read calls GetThrottledCommand again, so raising AddEmailCommand gives bindings a
        /// newly built command.
        /// </summary>
        public ICommand AddEmailCommand => GetThrottledCommand(OnAddEmailCommand);
        public ICommand SendEmailCommand => GetThrottledCommand(OnSendEmailCommand);
        
        private void OnAddEmailCommand()
        {
            // Invalid input is ignored silently. A new entry is checked, so sending becomes
            // possible right away, and the text box is cleared afterwards.
            if (IsNewEmailValid)
            {
                Emails.Add(new EmailForReceipt {Email = NewEmail, IsChecked = true});
                NotifyPropertyChanged(nameof(SendEmailEnabled));
                NewEmail = string.Empty;
            }
        }
        
        private async void OnSendEmailCommand()
        {
            // The query is deferred and is evaluated again by Any and Select below.
            var emailsToSend = Emails.Where(el => el.IsChecked);

            if (emailsToSend.Any())
            {
                // Answering no leaves the list and the page unchanged.
                if (await PopupService.ShowDialogYesNo(Texts.LiftInspectionSendWantSendEmail))
                {
                    var emailsAddress = emailsToSend.Select(el => el.Email);
                    string emails = string.Join(",", emailsAddress);
                    
                    IsBusy = true;

                    // The document sequence number falls back to 0 when the current inspection is
                    // null.
                    var sendEmail = new LiftInspectionSendEmailLocal
                    {
                        JobNo = _currentInspection.JobNo,
                        JobSeqNo = _currentInspection.JobSeqNo,
                        DocSeqNo = _currentInspection?.DocSeqNo??0,
                        Emails = emails
                    };

                    // Not awaited: the email is posted in the background with toast and
                    // notification, then the page closes.
                    _postDataService.PostObjectTask(sendEmail, 
                        PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, 
                        notifyOnlyOnSuccess: false);

                    // IsBusy stays true until back navigation finishes, which keeps
                    // SendEmailEnabled false meanwhile.
                    await BackAsync();

                    IsBusy = false;

                    // Detaches the handler so the collection no longer raises changes on this view
                    // model after the page closes.
                    Emails.CollectionChanged -= EmailsCollectionChanged;
                }
            }
        }
        
        /// <summary>
        /// Any change to the collection may change whether a checked address exists, so the flag is
        /// raised again.
        /// </summary>
        private void EmailsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            => NotifyPropertyChanged(nameof(SendEmailEnabled));
    }
}
