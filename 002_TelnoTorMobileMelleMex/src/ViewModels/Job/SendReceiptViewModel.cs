/*
 * Lets the technician tick customer email addresses and pick a service receipt template, then
 * opens ServiceReceiptViewModel with the ticked addresses and the template converted to its enum
 * value. The constructor resolves the services, sets the template text and visibility from client
 * configuration, builds the commands, and starts loading the addresses without awaiting it.
 * Ticking an item changes IsChecked but does not go through the Emails setter. For that reason
 * RefreshView and the close actions re-raise notifications and re-query the send command's
 * CanExecute by hand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Collections;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Services.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.Print;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    internal class SendReceiptViewModel : JobStateBaseViewModel
    {
        /// <summary>
        /// Display texts for the template action sheet, filled from configuration in
        /// InitServiceReceiptLogic.
        /// </summary>
        private List<string> _serviceReceiptTemplates;

        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public override bool IsValid => !IsBusy && Emails?.Any(x => x.IsChecked) == true;

        public override bool IsBusy => base.IsBusy;

        private readonly IServiceReceiptTemplateService _serviceReceiptTemplateService;

        /// <summary>
        /// Fallback text that EmailSelectionExplanation shows when nothing is ticked; being
        /// virtual, a subclass can replace it.
        /// </summary>
        protected virtual string DefaultEmailSelectionExplanation => Texts.SendReceiptSelectEmails;

        public virtual string Title => Texts.SendReceiptTitle;

        private ObservableCollectionEx<EmailForReceipt> _emails;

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
                NotifyPropertyChanged(nameof(EmailSelectionExplanation));
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(Emails));
            }
        }

        private string _serviceReceiptTemplateType;

        public string ServiceReceiptTemplateType
        {
            get => _serviceReceiptTemplateType;
            set
            {
                if (string.Equals(_serviceReceiptTemplateType, value, StringComparison.Ordinal))
                {
                    return;
                }

                _serviceReceiptTemplateType = value;
                NotifyPropertyChanged(nameof(ServiceReceiptTemplateType));
            }
        }

        private bool _isServiceReceiptTemplateVisible;

        public bool IsServiceReceiptTemplateVisible
        {
            get => _isServiceReceiptTemplateVisible;
            set
            {
                if (_isServiceReceiptTemplateVisible == value)
                {
                    return;
                }

                _isServiceReceiptTemplateVisible = value;
                NotifyPropertyChanged(nameof(IsServiceReceiptTemplateVisible));
            }
        }

        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public string EmailSelectionExplanation
        {
            get
            {
                // With 3 ticked addresses the result is the plural text formatted with 3, and with
                // 1 it is the singular text. With none ticked, or with Emails null, the default
                // explanation is returned.
                if (Emails?.Any(x => x.IsChecked) == true)
                {
                    var selectedEmailsCount = Emails.Count(x => x.IsChecked);
                    return selectedEmailsCount == 1 ?
                        Texts.SendReceiptOneEmailSelected :
                        string.Format(Texts.SendReceiptEmailsSelected, selectedEmailsCount);
                }

                return DefaultEmailSelectionExplanation;
            }
        }

        public SendReceiptViewModel(TechJobModel job)
        {
            techJob = job;
            _serviceReceiptTemplateService = DependencyResolutionManager.Resolve<IServiceReceiptTemplateService>();
            _billingSummaryVisibilityManager = DependencyService.Resolve<IBillingSummaryVisibilityManager>();

            // Must run after the template service is resolved and techJob is set, since it reads
            // both.
            InitServiceReceiptLogic();
            
            // RefreshView casts this command to Command so that the IsValid predicate is evaluated
            // again.
            SendEmailCommand = GetThrottledCommand(SendEmail, () => IsValid);
            ChangeServiceReceiptTemplateCommand = GetThrottledCommand(ChangeBillingSummaryTemplate);

            // An empty collection is assigned before the load starts, so the add-email close
            // action has a list to add to even if loading fails.
            Emails = new ObservableCollectionEx<EmailForReceipt>();
            // Not awaited; the result arrives later through the Emails setter and RefreshView.
            LoadEmailsAsync();
        }

        private ICommand _changeServiceReceiptTemplateCommand;

        public ICommand ChangeServiceReceiptTemplateCommand
        {
            get => _changeServiceReceiptTemplateCommand;
            private set
            {
                if (Equals(_changeServiceReceiptTemplateCommand, value))
                {
                    return;
                }

                _changeServiceReceiptTemplateCommand = value;
                NotifyPropertyChanged(nameof(ChangeServiceReceiptTemplateCommand));
            }
        }

        private ICommand _addEmailCommand;

        public ICommand AddEmailCommand =>
            _addEmailCommand ?? (_addEmailCommand = CreateShowVmCommand<SendReceiptAddEmailViewModel>(techJob));

        private ICommand _editEmailCommand;

        public ICommand EditEmailCommand =>
            _editEmailCommand ?? (_editEmailCommand = CreateShowVmParamCommand<SendReceiptEditEmailViewModel, EmailForReceipt>(techJob));

        private ICommand _sendEmailCommand;

        public virtual ICommand SendEmailCommand
        {
            get => _sendEmailCommand;
            set
            {
                if (Equals(_sendEmailCommand, value))
                {
                    return;
                }

                _sendEmailCommand = value;
                NotifyPropertyChanged(nameof(SendEmailCommand));
            }
        }

        private async Task LoadEmailsAsync()
        {
            // A missing or non-positive customer number shows an alert and returns before IsBusy
            // is set, which leaves Emails empty.
            if (!techJob.custNo.HasValue || techJob.custNo <= 0)
            {
                await PopupService.ShowAlert(Texts.SendReceiptInvalidCustomerNumber);
                return;
            }

            try
            {
                IsBusy = true;
                var miscServiceClient = DependencyResolutionManager.Resolve<IMiscServiceClient>();
                var emailsList = await miscServiceClient.GetCustomerEmailAddressesBySiteNo(techJob.custNo.Value, techJob.SiteNo);

                // With exactly one address it starts ticked; with two or more, none are ticked.
                // Addresses are lower-cased with the invariant culture.
                var singleEmail = emailsList.Count == 1;
                Emails = new ObservableCollectionEx<EmailForReceipt>(emailsList.Select(x =>
                    new EmailForReceipt { Email = x.ToLowerInvariant(), IsChecked = singleEmail }));
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
            finally
            {
                IsBusy = false;
                // Asked again once no longer busy: IsValid needs it clear.
                RefreshView();
            }
        }

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            switch (actionName)
            {
                // Action names are matched as exact strings against what the child pages pass
                // back.
                case "Add New Email":
                    return (args) =>
                    {
                        Emails.Add(args?.FirstOrDefault() as EmailForReceipt);
                        RefreshView();
                    };
                case "Edit Email":
                    // The edited item changes in place, so only the Emails notification is raised
                    // again.
                    return (args) => NotifyPropertyChanged(nameof(Emails));
                default:
                    // Names not handled here fall back to the base class behaviour.
                    return base.GetOnClosePageAction(actionName, job);
            }
        }

        public void RefreshView()
        {
            NotifyPropertyChanged(nameof(Emails));
            NotifyPropertyChanged(nameof(IsValid));
            NotifyPropertyChanged(nameof(EmailSelectionExplanation));
            (SendEmailCommand as Command).ChangeCanExecute();
        }

        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        private async Task SendEmail()
        {
            // The ticked items are copied to a list so the same selection is checked and then
            // passed on.
            var chosenEmails = Emails.Where(el => el.IsChecked).ToList();
            if (!chosenEmails.Any())
            {
                return;
            }
            
            // The selected display text is mapped back to a template enum. The smallest configured
            // template value is passed as the fallback argument.
            var template = _serviceReceiptTemplateService.GetServiceReceiptTemplateEnum(ServiceReceiptTemplateType, Configuration.ClientOptions.ServiceReceiptTemplates.Min());
            await this.ShowViewModelAsync<ServiceReceiptViewModel>(techJob, chosenEmails, template);
        }

        private void InitServiceReceiptLogic()
        {
            _serviceReceiptTemplates = _serviceReceiptTemplateService.GetServiceReceiptsTemplates(Configuration.ClientOptions.ServiceReceiptTemplates);
            // The first configured template gives the initial text, with the basic receipt text
            // passed as the fallback.
            ServiceReceiptTemplateType = _serviceReceiptTemplateService.GetServiceReceiptTemplateText(Configuration.ClientOptions.ServiceReceiptTemplates.FirstOrDefault(), Texts.ServiceReceiptBasic);

            // The template picker is hidden only when all three hold: the site is a national
            // account, the job is an install, and the technician is a subcontractor. A null
            // technician counts as not a subcontractor, so the picker stays visible.
            IsServiceReceiptTemplateVisible = !techJob.IsNationalAccountSite || !techJob.IsInstall || !(App.Tech?.IsSubContractor ?? false);
        }

        private async Task ChangeBillingSummaryTemplate()
        {
            var changedValue = await PopupService.DisplayActionSheet(Texts.SelectTemplate, _serviceReceiptTemplates);

            // A blank choice or the cancel text leaves the current template unchanged.
            // string.Equals(string) compares ordinally.
            if (string.IsNullOrWhiteSpace(changedValue) || changedValue.Equals(Texts.ButtonCancel))
            {
                return;
            }

            // The setter ignores a value equal to the current one, so picking the same template
            // raises no notification.
            ServiceReceiptTemplateType = changedValue;
        }
    }
}
