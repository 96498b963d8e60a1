/*
 * Lets a technician pick one MDN upgrade offer for a job and submit it. Remote loading asks the 3G
 * manager to fetch the offer catalogue and the job's saved answer. Local loading reads both back
 * through the manager, maps them to UI models and marks the saved answer as selected. Submitting
 * posts the offer, stores the answer, flags the job as done and navigates back.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class MdnUpgradeOfferViewModel : BaseViewModel, IItemSelectableViewModel
    {
        private readonly IMdn3GManager _mdn3GManager;
        private readonly IPostDataServiceClient _postDataService;
        private List<ResolutionUiModel> _offersList;
        private ICommand _submitOfferCommand;
        /// <summary>
        /// Submit is allowed only when the employee status equals exactly "On-site" and an offer
        /// has been selected; the command re-checks this whenever ChangeCanExecute is raised.
        /// </summary>
        private bool _isCanSubmitOffer => techJob.EmployeeStatus == "On-site" &&
                                                     _selectedOffer != null;
        private ResolutionUiModel _selectedOffer;

        /// <summary>
        /// Falls back to 0 when no job is set, so the answer lookups receive job number 0 instead
        /// of failing on a null job.
        /// </summary>
        private int _jobNo => techJob?.JobNo ?? 0;

        public MdnUpgradeOfferViewModel(TechJobModel job) : base()
        {
            techJob = job;
            _postDataService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
            _mdn3GManager = DependencyResolutionManager.Resolve<IMdn3GManager>();
            GetSyncedData();
        }

        public ICommand SubmitOfferCommand
        {
            get
            {
                return _submitOfferCommand ?? (_submitOfferCommand = GetThrottledCommand(
                           () => { SubmitOfferAsync(); }, () => _isCanSubmitOffer));
            }
        }

        public List<ResolutionUiModel> OffersList
        {
            get => _offersList;
            set
            {
                if (Equals(OffersList, value))
                    return;
                _offersList = value;
                // ShouldStartSyncProgress depends on the list having items, so it is notified
                // along with the list itself.
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged();
            }
        }

        private async void SubmitOfferAsync()
        {
            var mdnUpgradeOffer = new MdnUpgradeOfferLocal()
            {
                ResId = _selectedOffer.ResId,
                JobNo = techJob.JobNo
            };
            // The offer is posted with both toast and notification feedback before the answer is
            // stored through the manager; the job is marked complete and persisted only after both
            // awaits finish.
            await _postDataService.PostObjectTask(mdnUpgradeOffer, PostObjectNotifyOption.Toast |
                                                                   PostObjectNotifyOption.Notification, false);

            var offer = Mapper.Map<ResolutionModel>(_selectedOffer);
            await _mdn3GManager.SaveAnswer3GOfferAsync(offer, techJob.JobNo, empNo);

            techJob.Is3GOfferCompleted = true;
            await StorageClient.Save(techJob);
            await BackAsync();
        }

        protected override bool ShouldStartSyncProgress => OffersList?.Any() ?? false;

        protected override async Task GetRemoteData(params object[] arg)
        {
            // IsBusy is toggled on the main thread because the awaits below use
            // ConfigureAwait(false) and may resume on another thread.
            InvokeOnMainThread(() => { IsBusy = true; });
            try
            {
                await _mdn3GManager.GetRemoteMdnUpgradeOffersAsync().ConfigureAwait(false);
                await _mdn3GManager.GetRemoteAnswer3GOfferAsync(_jobNo, empNo).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Failures are reported and swallowed, so if the offer fetch throws, the answer
                // fetch is skipped.
                ReportService.Report(e);
            }
            finally
            {
                InvokeOnMainThread(() => { IsBusy = false; });
            }
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            var offersSql = await _mdn3GManager.GetLocalMdnUpgradeOffersAsync().ConfigureAwait(false);
            var offersList = Mapper.Map<List<ResolutionUiModel>>(offersSql);

            var selected = await _mdn3GManager.GetLocalAnswer3GOfferAsync(_jobNo, empNo).ConfigureAwait(false);
            var selectedResolution = selected;
            // The list is assigned before the selection because UpdateTPResolutionSelection walks
            // OffersList to set each item's Selected flag.
            InvokeOnMainThread(() =>
            {
                OffersList = offersList;
                UpdateTPResolutionSelection(Mapper.Map<ResolutionUiModel>(selectedResolution));
            });
        }

        public void UpdateSelectedItem(object selected)
        {
            // Raising ChangeCanExecute makes the submit button re-read the on-site and selection
            // condition.
            UpdateTPResolutionSelection(selected);
            (SubmitOfferCommand as Command)?.ChangeCanExecute();
        }

        public void UpdateTPResolutionSelection(object selected)
        {
            // Anything that is not a ResolutionUiModel, null included, leaves the current
            // selection unchanged. Otherwise every item's Selected flag is set by equality with
            // the chosen one. For example, with offers A, B and C and B chosen, only B ends up
            // true.
            if (!(selected is ResolutionUiModel item)) return;
            OffersList.ForEach(x => x.Selected = x.Equals(item));
            _selectedOffer = item;
        }
    }
}
