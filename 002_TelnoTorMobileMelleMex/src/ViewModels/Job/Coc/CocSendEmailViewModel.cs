/*
 * Lets the user choose recipient addresses for a COC form and then submit the form, either
 * emailing it to the checked addresses or, after a confirmation, without any email.
 * IsSendEmailMode is true when the database returned addresses or any address is checked, and the
 * button text, enabled state and send flow all branch on it. Sending writes the checked addresses
 * into the form, calls the manager, unhooks the collection handler and navigates back. The
 * constructor starts loading the addresses without awaiting, so the mode can change once loading
 * ends.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Collections;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job.Coc
{
    public class CocSendEmailViewModel : SendEmailBaseViewModel, IInitializable
    {
        private readonly ICocManager _cocManager;

        private readonly CocFormSqlModel _coc;

        public override string PageTitle => Texts.CocSendEmailPageTitle;

        public override string TitleHeaderText => Texts.CocSendEmailTitleHeaderText;

        /// <summary>
        /// Hides the base property so that replacing the collection also refreshes every flag
        /// derived from it.
        /// </summary>
        public new ObservableCollectionEx<EmailForReceipt> Emails
        {
            get => base.Emails;
            set
            {
                if (Equals(Emails, value)) return;

                base.Emails = value;
                NotifyPropertyChanged(nameof(IsAnyEmailChecked));
                NotifyPropertyChanged(nameof(IsSendEmailMode));
                NotifyPropertyChanged(nameof(SendEmailEnabled));
                NotifyPropertyChanged(nameof(SendButtonText));
                NotifyPropertyChanged();
            }
        }

        private bool _hasEmailsFromDb;

        public bool HasEmailsFromDb
        {
            get => _hasEmailsFromDb;
            private set
            {
                if (_hasEmailsFromDb == value) return;
                _hasEmailsFromDb = value;
                NotifyPropertyChanged(nameof(IsSendEmailMode));
                NotifyPropertyChanged(nameof(SendEmailEnabled));
                NotifyPropertyChanged(nameof(SendButtonText));
                NotifyPropertyChanged();
            }
        }

        public bool IsAnyEmailChecked => Emails.Any(x => x.IsChecked);

        public bool IsSendEmailMode => HasEmailsFromDb || IsAnyEmailChecked;

        /// <summary>
        /// Worked cases: no stored addresses and none checked gives Submit, enabled; stored
        /// addresses but none checked gives the send text, disabled; any address checked gives the
        /// send text, enabled.
        /// </summary>
        public override bool SendEmailEnabled => IsAnyEmailChecked || !IsSendEmailMode;

        public override string SendButtonText
            => !IsSendEmailMode ? Texts.ButtonSubmit : Texts.BaseSendEmailSendEmail;

        public CocSendEmailViewModel(TechJobUiModel job,
            CocFormSqlModel coc,
            ICocManager cocManager)
        {
            techJob = job;
            _coc = coc;
            _cocManager = cocManager;

            // Not awaited: the constructor returns before the addresses are loaded and
            // HasEmailsFromDb is set.
            LoadEmailsAsync();
        }

        public Task InitializeAsync(params object[] args) => Task.CompletedTask;

        protected override async Task LoadEmailsAsync()
        {
            // The continuation runs after base loading ends, and a null or empty collection leaves
            // HasEmailsFromDb false.
            await base.LoadEmailsAsync().ContinueWith(t => (HasEmailsFromDb = Emails?.Count > 0));
        }

        protected override void EmailsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.EmailsCollectionChanged(sender, e);

            // Checking or adding addresses changes IsAnyEmailChecked, on which the button text
            // depends.
            NotifyPropertyChanged(nameof(SendButtonText));
        }

        protected override void OnAddEmailCommand()
        {
            base.OnAddEmailCommand();

            NotifyPropertyChanged(nameof(SendButtonText));
            NotifyPropertyChanged(nameof(SendEmailEnabled));
        }

        protected override async Task OnSendEmailCommandAsync()
        {
            try
            {
                IsBusy = true;
                // Not in send mode means nothing is checked and nothing was stored, so the user is
                // asked to submit the form without emailing it.
                if (!IsSendEmailMode)
                {
                    var continueOut = await PopupService
                        .ShowDialogYesNo(Texts.CocSubmitCocWithoutSendingWos);

                    if (continueOut)
                        await SendCocAsync();
                }
                else
                {
                    // Lazy query: the checked state is read again both by Any and by the join
                    // below.
                    var emailsToSend = Emails.Where(el => el.IsChecked);

                    // In send mode with nothing checked the method does nothing; SendEmailEnabled
                    // is false in that case too.
                    if (emailsToSend.Any())
                    {
                        var continueIn = await PopupService.ShowDialogYesNo(Texts.CocSendEmailWantToSendEmail);

                        if (continueIn)
                        {
                            _coc.Emails = string.Join(",", emailsToSend.Select(el => el.Email));

                            await SendCocAsync();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures from the dialogs or sending are reported and not rethrown; the busy
                // flag is then cleared below.
                ReportService.Report(e);
            }
            finally
            {
                IsBusy = false;
                IsBusy = false;
            }
        }

        private async Task SendCocAsync()
        {
            try
            {
                // A failed send is only reported; the handler is still removed and the page still
                // goes back.
                await _cocManager.SendCocAsync(_coc);
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }

            // Unhooks the handler before leaving so later collection changes no longer call into
            // this view model.
            Emails.CollectionChanged -= EmailsCollectionChanged;

            await BackAsync();
        }
    }
}
