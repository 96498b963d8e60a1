/*
 * Lists the systems at a job's site that are not already in test, lets the technician check them,
 * and sends the checked eligible ones to PlaceOnTestViewModel. The constructor starts loading
 * without awaiting it, and the list header becomes visible only once at least one system is
 * loaded. IsValid, the select/deselect-all title and the place-on-test command's can-execute all
 * depend on whether any system is checked. NotifyCheckedChanged therefore refreshes all three
 * together. Membership changes of the collection also requery the command through a handler that
 * the finalizer detaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Collections;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Tests
{
    internal class PlaceOnTestSystemsViewModel : JobStateBaseViewModel
    {
        private bool _systemsListHeaderIsVisible;
        private ObservableCollectionEx<SystemDetailUiModel> _systems;
        private ICommand _placeOnTestCommand;
        private ICommand _selectDeselectAllSystemsCommand;

        public bool SystemsListHeaderIsVisible
        {
            get => _systemsListHeaderIsVisible;
            set
            {
                if (_systemsListHeaderIsVisible == value)
                    return;
                _systemsListHeaderIsVisible = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Reads "select all" while nothing is checked and "deselect all" once any system is
        /// checked.
        /// </summary>
        public string SelectDeselectAllButtonTitle =>
            !IsValid ? Texts.ButtonSelectAllUppercase : Texts.ButtonDeselectAllUppercase;

        public override bool IsValid => Systems?.Any(x => x.Checked) ?? false;

        public ObservableCollectionEx<SystemDetailUiModel> Systems
        {
            get => _systems;
            set
            {
                if (Equals(Systems, value))
                    return;
                _systems = value;
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(SelectDeselectAllSystemsCommand));
                NotifyPropertyChanged();
            }
        }

        public PlaceOnTestSystemsViewModel(TechJobModel job)
        {
            techJob = job;
            SystemsListHeaderIsVisible = false;
            GetSystemsAsync();
        }

        ~PlaceOnTestSystemsViewModel()
        {
            if (Systems != null)
                Systems.CollectionChanged -= SystemsCollectionChanged;
        }

        public ICommand PlaceOnTestCommand => _placeOnTestCommand ?? (_placeOnTestCommand = GetThrottledCommand(
                                                  async () => { await PlaceOnTest(); }, () => IsValid));

        public ICommand SelectDeselectAllSystemsCommand
        {
            get
            {
                return _selectDeselectAllSystemsCommand ?? (_selectDeselectAllSystemsCommand =
                           GetThrottledCommand(SelectDeselectAllSystems));
            }
        }

        private async Task GetSystemsAsync()
        {
            try
            {
                IsBusy = true;
                var systemsServices = DependencyResolutionManager.Resolve<ISystemsServiceClient>();
                // A site number of 0 or less loads nothing, leaving Systems null and the header
                // hidden.
                if (techJob.SiteNo > 0)
                {
                    // A null result from the service is treated as an empty list.
                    var systems = await systemsServices.GetSystemsForSiteAsync(techJob.SiteNo).ConfigureAwait(false) ??
                                  new List<SystemDetailUiModel>();
                    Systems = new ObservableCollectionEx<SystemDetailUiModel>(systems.Where(x => !x.InTest));
                    Systems.CollectionChanged += SystemsCollectionChanged;
                }
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
            finally
            {
                IsBusy = false;
                // Set in finally, so the header reflects the outcome even when loading throws.
                SystemsListHeaderIsVisible = Systems?.Any() ?? false;
            }
        }

        private async Task PlaceOnTest()
        {
            // Systems that are out of service or already in test are dropped even when checked.
            var systems = Systems?.Where(x => x.Checked && !x.InTest && !x.IsOos)?.ToList();
            if (systems != null && systems.Any())
                await ShowViewModelAsync<PlaceOnTestViewModel>(techJob, systems);
            else
                await PopupService.ShowAlert(Texts.PutOnTestSystemsAreNonMonitored);
        }

        private void SelectDeselectAllSystems()
        {
            // Select mode applies only when nothing is checked, and it checks only non-TPM systems
            // with a non-blank CsNo. Otherwise every checked system is unchecked. For example,
            // with three unchecked systems where one is TPM and one has a blank CsNo, one press
            // checks a single system and the next press unchecks it.
            var select = !(Systems?.Any(s => s.Checked) ?? false);
            Systems?.Where(x => select ? !x.IsSystemTpm && !string.IsNullOrWhiteSpace(x.CsNo) : x.Checked)
                .ForEach(x => x.Checked = select);
            NotifyCheckedChanged();
        }

        public void NotifyCheckedChanged()
        {
            // Changing an item's Checked flag does not raise CollectionChanged, so these
            // notifications and the requery keep the bound state in step.
            NotifyPropertyChanged(nameof(Systems));
            NotifyPropertyChanged(nameof(IsValid));
            NotifyPropertyChanged(nameof(SelectDeselectAllButtonTitle));
            (PlaceOnTestCommand as Command)?.ChangeCanExecute();
        }

        private void SystemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            (PlaceOnTestCommand as Command).ChangeCanExecute();
        }
    }
}
