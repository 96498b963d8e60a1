/*
 * Backs the customer survey step of a COC form. The constructor copies the three yes/no answers
 * from the stored form, offers ratings 1 to 10 and the form's contact names, and builds two
 * throttled commands. The page preselects the saved rating through SetInitialOnScale. Submitting
 * writes every answer, the rating, the signature and the printed name back into the same form
 * object. It then either hands the form to the e-mail step or sends it through the COC manager and
 * closes the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.Job.Coc;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// The customer survey step of the COC form: the customer answers three questions, rates the
    /// call, and signs with a printed name. Submitting sends the form (or goes on to the e-mail
    /// step of the work order summary) and closes the COC form as well.
    /// </summary>
    internal class CocSurveyViewModel : CocFormBaseViewModel
    {
        /// <summary>
        /// Resolved once from the container passed to the constructor, and used only when the work
        /// order summary section is off.
        /// </summary>
        private readonly ICocManager _cocManager;
        private bool _onSchedule;
        private bool _courteous;
        private bool _satisfaction;
        private string _onScale;
        private string _customerPrintedName;
        /// <summary>
        /// Starts true, so submitting returns early until something sets it to false.
        /// </summary>
        private bool _isSignatureBlank = true;
        private string _customerSignature;

        public CocSurveyViewModel(TechJobUiModel job, CocFormSqlModel cocForm, IContainerProvider containerProvider) : base(containerProvider)
        {
            techJob = job;
            CocForm = cocForm;
            _cocManager = containerProvider.Resolve<ICocManager>();

            // A missing form leaves all three answers false instead of throwing.
            _onSchedule = cocForm?.OnSchedule ?? false;
            _courteous = cocForm?.Courteous ?? false;
            _satisfaction = cocForm?.Satisfaction ?? false;

            // Without a form the name list is empty rather than null, so the binding always gets a
            // list.
            CustomerNames = cocForm?.Contacts ?? new List<string>();
            // The ratings are held as the strings "1" through "10", so a saved integer rating is
            // matched by its text.
            OnScaleList = Enumerable.Range(1, 10).Select(x => x.ToString()).ToList();

            // Clearing stores an empty string, not null, and the ordinal check in the setter still
            // raises a change when the old value was null.
            ClearSignatureCommand = GetThrottledCommand(() => { CustomerSignature = string.Empty; });
            SubmitSurveyCommand = GetThrottledCommand(SubmitSurveyAsync);
        }

        /// <summary>
        /// Reads the same base class flag that picks the submit path below.
        /// </summary>
        public string PageTitle => IsWorkOrderSummarySectionEnabled ? Texts.WorkOrderSummaryTitle : Texts.CocTitle;

        public List<string> OnScaleList { get; }

        public bool OnSchedule
        {
            get => _onSchedule;
            set
            {
                if (_onSchedule == value) return;
                _onSchedule = value;
                NotifyPropertyChanged();
            }
        }

        public bool Courteous
        {
            get => _courteous;
            set
            {
                if (_courteous == value) return;
                _courteous = value;
                NotifyPropertyChanged();
            }
        }

        public bool Satisfaction
        {
            get => _satisfaction;
            set
            {
                if (_satisfaction == value) return;
                _satisfaction = value;
                NotifyPropertyChanged();
            }
        }

        public string OnScale
        {
            get => _onScale;
            set
            {
                if (_onScale == value) return;
                _onScale = value;
                NotifyPropertyChanged();
            }
        }

        public string CustomerPrintedName
        {
            get => _customerPrintedName;
            set
            {
                if (_customerPrintedName == value) return;
                _customerPrintedName = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsSignatureBlank
        {
            get => _isSignatureBlank;
            set
            {
                if (_isSignatureBlank == value) return;
                _isSignatureBlank = value;
                NotifyPropertyChanged();
            }
        }

        public string CustomerSignature
        {
            get => _customerSignature;
            set
            {
                // Ordinal comparison, so any character difference in the signature value counts as
                // a change.
                if (string.Equals(_customerSignature, value, StringComparison.Ordinal)) return;
                _customerSignature = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand ClearSignatureCommand { get; }

        public ICommand SubmitSurveyCommand { get; }

        /// <summary>
        /// The rating saved on the form, if any, is preselected.
        /// </summary>
        public string SetInitialOnScale()
        {
            // For example, a saved rating of 7 gives "7", which is in the list. A null rating, or
            // one outside 1 to 10 such as 12, returns null and leaves no rating selected.
            var saved = CocForm?.RateSatisfaction?.ToString();
            return OnScaleList.FirstOrDefault(x => x == saved);
        }

        private async Task SubmitSurveyAsync()
        {
            // Checked first because every later step writes into CocForm.
            if (CocForm == null)
            {
                await PopupService.ShowAlert(string.Format(Texts.CocCouldNotRetrieveCoc, System.Environment.NewLine));
                return;
            }

            // The page shows the missing name or signature; nothing is sent without them.
            if (IsSignatureBlank || string.IsNullOrEmpty(CustomerPrintedName))
            {
                return;
            }

            // Cleared at the end, after the chosen path has finished.
            IsBusy = true;

            CocForm.OnSchedule = OnSchedule;
            CocForm.Courteous = Courteous;
            CocForm.Satisfaction = Satisfaction;
            // A rating that does not parse, including none chosen, is stored as null rather than
            // zero.
            CocForm.RateSatisfaction = int.TryParse(OnScale, out var rate) ? rate : (int?)null;
            CocForm.CustomerSignatureValue = CustomerSignature;
            CocForm.CustomerNamePrinted = CustomerPrintedName;

            if (IsWorkOrderSummarySectionEnabled)
            {
                // This branch does not call SendCocAsync. The job and the updated form go to
                // CocSendEmailViewModel with BackAction.
                await ShowViewModelAsync<CocSendEmailViewModel>(BackAction, new object[] { techJob, CocForm });
            }
            else
            {
                // Sending happens only in this branch. It is awaited before the page goes back
                // under the CompleteCocForm action title.
                await _cocManager.SendCocAsync(CocForm);
                // The COC form page closes with the survey.
                await BackAsync(ActionTitleConsts.CompleteCocForm.Text);
            }

            IsBusy = false;
        }
    }
}
