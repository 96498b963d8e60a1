/*
 * Loads vendor support links through the manager, shows them, and lets the user filter or open
 * them. InitializeAsync passes its arguments to the base GetSyncedDataAsync. The GetRemoteData
 * override asks the manager to fetch and store links and reports any error instead of throwing.
 * The GetLocalData override reads the stored links, maps them to UI models and shows the first
 * fifty. Filtering always searches the full mapped list, and Clear restores the unfiltered first
 * fifty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TechPortal.Common.Enums;
using Xamarin.Essentials;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More
{
    /// <summary>
    /// Lists vendor support links, filters them by vendor name and opens a vendor's website or dials its phone.
    /// </summary>
    public class VendorSupportLinksViewModel : BaseViewModel, ViewModels.Base.IInitializable
    {
        private readonly IVendorSupportLinksManager _vendorSupportLinksManager;
        /// <summary>
        /// Full mapped list; _visibleVendorSupportLinks holds only the capped subset bound to the
        /// view.
        /// </summary>
        private List<VendorSupportLinkUiModel> _vendorSupportLinks;
        /// <summary>
        /// Example: with 120 links loaded, 50 are shown; a filter that matches 7 shows all 7.
        /// </summary>
        private const int _maxLinksVisibleCount = 50;
        private ICommand _selectItemCommand;
        private ICommand _clearCommand;
        private ICommand _filterCommand;
        private List<VendorSupportLinkUiModel> _visibleVendorSupportLinks;

        public List<VendorSupportLinkUiModel> VendorSupportLinks
        {
            get => _visibleVendorSupportLinks;
            set
            {
                if(Equals(VendorSupportLinks, value))
                    return;
                _visibleVendorSupportLinks = value;
                NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
                NotifyPropertyChanged(nameof(VendorSupportLinks));
            }
        }
        /// <summary>
        /// Null-safe, so it stays false before local data has loaded.
        /// </summary>
        protected override bool ShouldStartSyncProgress => VendorSupportLinks?.Any() == true;
        /// <summary>
        /// Commands are created on first access and then reused.
        /// </summary>
        public ICommand SelectItemCommand => _selectItemCommand ??
            (_selectItemCommand = GetThrottledCommand<object>(async x => await SelectItem(x)));
        public ICommand FilterCommand => _filterCommand ?? (_filterCommand = GetThrottledCommand(x => FilterItems((string)x)));
        public ICommand ClearCommand => _clearCommand ?? (_clearCommand = GetThrottledCommand(SetIntialItems));

        public VendorSupportLinksViewModel(IVendorSupportLinksManager vendorSupportLinksManager)
        {
            _vendorSupportLinksManager = vendorSupportLinksManager;
        }
        public Task InitializeAsync(params object[] args) => GetSyncedDataAsync(args);
        protected override async Task GetRemoteData(params object[] arg)
        {
            // Set through the main thread because the awaits use ConfigureAwait(false) and may
            // continue off the UI thread.
            InvokeOnMainThread(() => IsBusy = true);
            try
            {
                await _vendorSupportLinksManager.GetAndSaveRemoteVendorSupportLinksAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The error is reported and swallowed; IsBusy is still reset in finally.
                ReportService.Report(ex);
            }
            finally
            {
                InvokeOnMainThread(() => IsBusy = false);
            }
        }
        protected override async Task GetLocalData(params object[] arg)
        {
            var vendorSupportLinks = await _vendorSupportLinksManager.GetLocalVendorSupportLinksAsync().ConfigureAwait(false);
            _vendorSupportLinks = AutoMapper.Map<List<VendorSupportLinkUiModel>>(vendorSupportLinks);
            // Marshalled to the main thread because it raises property change notifications after
            // a ConfigureAwait(false) await.
            InvokeOnMainThread(SetIntialItems);
        }
        private void SetIntialItems() => VendorSupportLinks = _vendorSupportLinks
            .Take(_maxLinksVisibleCount).ToList();
        /// <summary>
        /// Example: the filter "acme" matches "ACME Corp" ignoring case; a null or empty filter
        /// shows the first fifty. A null VendorName makes the comparison false, so that link is
        /// excluded.
        /// </summary>
        private void FilterItems(string filter) => VendorSupportLinks = _vendorSupportLinks
            .Where(el => string.IsNullOrEmpty(filter) || el.VendorName?.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0)
            .Take(_maxLinksVisibleCount).ToList();

        private async Task SelectItem(object item)
        {
            try
            {
                // A website action is opened and a phone action dialled; any other item or action
                // type is ignored.
                if(item is VendorSupportLinkUiModel phoneLink && phoneLink.Action.ActionType == VendorActionType.Phone)
                    await DialHelper.Dial(phoneLink.Action.ActionValue);
                if(!(item is VendorSupportLinkUiModel vendorSupportLink) || vendorSupportLink.Action.ActionType != VendorActionType.Website)
                    return;
                var url = vendorSupportLink.Action.ActionValue;
                // Blank URLs are skipped; a malformed URL makes the Uri constructor throw, which
                // the catch reports.
                if(!string.IsNullOrWhiteSpace(url))
                    await InvokeOnMainThreadAsync(async () => await Launcher.TryOpenAsync(new Uri(url)));
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }
    }
}
