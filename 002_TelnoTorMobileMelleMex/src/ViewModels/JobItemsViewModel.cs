/*
 * Shows a pickable list of inventory items for a job: truck stock when the truck has any,
 * otherwise job items kept by GetFilter. The constructor starts loading without awaiting it, so
 * the list fills in later. Each FilterString change starts a background search that waits 500 ms
 * and can be cancelled; its result is posted to UIJobItems on the main thread. Action sheet labels
 * map to handlers for barcode scan, manual job item sync and switching sources. The
 * IsShowingJobItems flag, which all of these share, picks the data source, the title and what a
 * selection returns.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Microsoft.AppCenter.Analytics;

using static TelnoTor.Mobile.MelleMex.Configuration;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper.BackgroundSync;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Base;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Inventory;

using Xamarin.Forms;

using ZXing.Net.Mobile.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class JobItemsViewModel : JobStateBaseViewModel
    {
        private string _filterString = string.Empty;
        /// <summary>
        /// Keys are the action sheet labels and values their handlers; InitializeActionSheetoptions
        /// replaces the whole dictionary, and ChangeActionSheetSourceOptionTo swaps one entry.
        /// </summary>
        private ConcurrentDictionary<string, Func<Task>> _actionSheetOptions = new ConcurrentDictionary<string, Func<Task>>();
        /// <summary>
        /// Truck item sent to serial number selection, kept so the close callback can attach the
        /// chosen serial number and return it.
        /// </summary>
        private TruckItemModel _selectedTruck;
        private ICommand _selectTruckItemCommand;
        /// <summary>
        /// Token source of the newest search; each DoFilterItems call swaps in a new one and
        /// cancels the one it replaced.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        protected int SearchResultTakeSuggests = 100;
        /// <summary>
        /// True when the list shows job items rather than truck inventory.
        /// </summary>
        protected bool IsShowingJobItems;

        public JobItemsViewModel()
        {
            GetDataAsync();
        }

        public string FilterString
        {
            get
            {
                return _filterString;
            }
            set
            {
                // Ordinal comparison; assigning the same text skips both the notification and a
                // new search.
                if (string.Equals(_filterString, value, StringComparison.Ordinal))
                {
                    return;
                }

                _filterString = value;
                NotifyPropertyChanged(nameof(FilterString));
                DoFilterItems();
            }
        }

        public string TitleString => IsShowingJobItems
            ? ActionTitleConsts.SelectJobPartItem.Text
            : Texts.SelectInventory;

        /// <summary>
        /// Built on first read and cached in the field.
        /// </summary>
        public ICommand SelectJobItemCommand => _selectTruckItemCommand ??
            (_selectTruckItemCommand = GetThrottledCommand(async x => await SelectItem(x), null,
                nameof(SelectJobItemCommand)));

        /// <summary>
        /// Unlike SelectJobItemCommand, a new throttled command is built on every read.
        /// </summary>
        public ICommand ShowActions => GetThrottledCommand(async () => await ShowMainMenu(), null, nameof(ShowActions));

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            return arg =>
            {
                // Only the serial number page's result is handled; arg[0] is the chosen serial
                // number, and a null arg leaves it null.
                if (actionName == ActionTitleConsts.SerialNumbers.Text)
                {
                    var serialNumber = (string)arg?[0];
                    _selectedTruck.SelectedSerialNumber = serialNumber;

                    Back(ActionTitleConsts.SelectJobPartItem.Text, _selectedTruck);
                }
            };
        }

        private List<IInventoryItem> cfl;

        public List<IInventoryItem> UIJobItems
        {
            get { return cfl; }
            set
            {
                // List equality here is reference equality, so a new list with identical contents
                // still raises the notification.
                if (Equals(UIJobItems, value))
                {
                    return;
                }

                cfl = value;
                NotifyPropertyChanged(nameof(UIJobItems));
            }
        }

        public List<TruckItemModel> TruckItems
        {
            get { return cfm; }
            set
            {
                if (Equals(TruckItems, value))
                {
                    return;
                }

                cfm = value;
                NotifyPropertyChanged(nameof(TruckItems));
            }
        }

        public List<JobItemModel> JobItems
        {
            get { return cfn; }
            set
            {
                if (Equals(JobItems, value))
                {
                    return;
                }

                cfn = value;
                NotifyPropertyChanged(nameof(JobItems));
            }
        }

        private List<TruckItemModel> cfm;

        private List<JobItemModel> cfn;

        /// <summary>
        /// Menu entries are the current dictionary keys, in its enumeration order rather than
        /// insertion order.
        /// </summary>
        protected override List<string> CreateMainMenuActions() =>
            _actionSheetOptions.Keys.ToList();

        protected override Task ProcessMainMenuAction(string answer)
        {
            if (!string.IsNullOrWhiteSpace(answer) &&
                _actionSheetOptions.ContainsKey(answer))
            {
                // A blank or unknown answer, such as a dismissed sheet, yields a completed task
                // and does nothing.
                return _actionSheetOptions[answer]();
            }

            return Task.FromResult(0);
        }

        protected virtual async Task GetDataAsync()
        {
            try
            {
                IsBusy = true;

                // Truck items load first; job items are fetched here only when the truck list is
                // null or empty.
                TruckItems = await GetTruckItemsAsync();

                List<IInventoryItem> items;

                if (TruckItems?.Any() == true)
                {
                    items = TruckItems.Cast<IInventoryItem>().ToList();
                }
                else
                {
                    JobItems = await GetJobItemsCachedAsync(GetFilter());
                    items = JobItems.Cast<IInventoryItem>().ToList();

                    // From here on, searches, selection and the title all treat the list as job
                    // items.
                    IsShowingJobItems = true;
                }

                // Runs after the flag is settled, so the switch to all items is offered only when
                // starting from truck inventory.
                InitializeActionSheetoptions();

                UIJobItems = items;
            }
            catch (Exception exception)
            {
                ReportService.Report(exception);
            }
            finally
            {
                IsBusy = false;
                // In finally so the title follows the flag even when loading threw.
                NotifyPropertyChanged(nameof(TitleString));
            }
        }

        /// <summary>
        /// Overridable selection of job items; the base keeps those with billing code ITEM.
        /// </summary>
        protected virtual Func<JobItemModel, bool> GetFilter() => x =>
            x.BillingCode == BillingCode.ITEM.ToString();

        protected void DoFilterItems(
            SearchFilterCondition filterCondition = SearchFilterCondition.All)
        {
            IsBusy = true;

            // Runs on the thread pool; the UI properties are only set inside the main thread
            // callback below.
            Task.Run(async () =>
            {
                var throttler = new CancellationTokenSource();
                // Example: typing "a" then "ab" quickly. The second call swaps in its token and
                // cancels the first, which is still in its 500 ms delay, so only "ab" is searched.
                var oldThrottler = Interlocked.Exchange(ref _throttleCts, throttler);
                oldThrottler.Cancel();

                List<IInventoryItem> items = null;
                try
                {
                    // The source is fetched again on every search instead of reusing the JobItems
                    // or TruckItems properties.
                    var itemsToFilter = IsShowingJobItems
                        ? await GetJobItemsCachedAsync(GetFilter()).ConfigureAwait(false)
                        : (await GetTruckItemsAsync().ConfigureAwait(false)).Cast<ISearchModel>();

                    // delay to be able to cancel
                    await Task.Delay(TimeSpan.FromMilliseconds(500), throttler.Token).ConfigureAwait(false);

                    // Matching is capped at 100 results and honours the same token, so a newer
                    // search can also cut this one short.
                    items = SearchHelper.GetMatchingItems(_filterString, itemsToFilter, filterCondition,
                        throttler.Token
                        , 100).Cast<IInventoryItem>().ToList();

                    // A null match result falls back to the full list of the current source.
                    if (IsShowingJobItems && items is null)
                    {
                        items = JobItems?.Cast<IInventoryItem>().ToList();
                    }
                    else if (items is null)
                    {
                        items = TruckItems.Cast<IInventoryItem>().ToList();
                    }
                }
                catch (OperationCanceledException)
                {
                    // Do nothing when cancelled
                }
                catch (Exception exception)
                {
                    ReportService.Report(exception);
                }
                finally
                {
                    // A cancelled or failed search leaves items null, so the shown list stays as
                    // it was; a successful one is trimmed to JobItemsSearchResultOnScreenLimit.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (items is { })
                        {
                            UIJobItems = items.Take(ClientOptions.JobItemsSearchResultOnScreenLimit).ToList();
                        }

                        IsBusy = false;
                    });
                }
            });
        }

        /// <summary>
        /// Toggles the source. Job items are fetched again on each switch to them, while truck
        /// items come from the list already in memory; both are trimmed to JobItemsOnScreenLimit.
        /// </summary>
        private async Task ChangeDataSource()
        {
            List<IInventoryItem> items;

            if (IsShowingJobItems)
            {
                items = TruckItems?.Cast<IInventoryItem>().ToList();
                // The menu entry is renamed to name the other source, and it keeps the same
                // handler.
                ChangeActionSheetSourceOptionTo(Texts.ShowAllItems,
                    Texts.ShowInventory);

                IsShowingJobItems = false;
            }
            else
            {
                JobItems = await GetJobItemsCachedAsync(GetFilter());
                items = JobItems?.Cast<IInventoryItem>().ToList();

                ChangeActionSheetSourceOptionTo(Texts.ShowInventory,
                    Texts.ShowAllItems);

                IsShowingJobItems = true;
            }

            UIJobItems = items.Take(ClientOptions.JobItemsOnScreenLimit).ToList();
            NotifyPropertyChanged(nameof(TitleString));
        }

        private void ChangeActionSheetSourceOptionTo(string option, string oldoption)
        {
            _actionSheetOptions.TryRemove(oldoption, out _);
            _actionSheetOptions.TryAdd(option, ChangeDataSource);
        }

        private async Task SyncJobItems()
        {
            // Default message shown if a step throws before a result message replaces it.
            var message = Texts.JobPartErrorWhileProcessingRequest;
            try
            {
                // A background sync is already running; the return still passes through finally,
                // so the "try later" alert is shown.
                if (BackgroundItemsSyncer.IsSyncingJobItems)
                {
                    message = Texts.JobPartJobItemsSyncingNowTryAgainLater;
                    return;
                }

                IsProgress = true;
                StartSyncProgress();
                // The job items cache is cleared before the manual sync.
                await _db.ResetJobItemsCache().ConfigureAwait(false);
                var result = await BackgroundItemsSyncer.SyncJobItems<JobItemsManualSynchronizer>();

                if (result is JobItemsManualSynchronizer synchronizer)
                {
                    message = synchronizer.GenerateResultMessage();
                }
            }
            catch (Exception exception)
            {
                ReportService.Report(exception);
            }
            finally
            {
                IsProgress = false;
                // Runs on every path, so the user always sees a message.
                await PopupService.ShowAlert(message);
            }
        }

        private Task ScanBarCodeAsync()
        {
            // The scanner is pushed on the main thread, and the method returns at once without
            // waiting for a scan.
            var scanPage = new ZXingScannerPage();

            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.CurrentPage.Navigation.PushAsync(scanPage);
                ZXingScannerPage.ScanResultDelegate onScanResult = null;
                var handled = false;
                // Results already queued before the handler is removed still arrive, so the
                // handled flag makes only the first one act.
                onScanResult = result => Device.BeginInvokeOnMainThread(async () =>
                {
                    if (handled)
                    {
                        return;
                    }

                    // The handler removes itself when the first queued result is handled, so
                    // later frames do not pop further pages.
                    handled = true;
                    scanPage.OnScanResult -= onScanResult; // to prevent calling the action more than once
                    scanPage.IsScanning = false;
                    await App.CurrentPage.Navigation.PopAsync();

                    // A blank scan closes the scanner and leaves the filter as it was.
                    if (!string.IsNullOrWhiteSpace(result?.Text))
                    {
                        FilterString = result.Text;
                    }
                    else
                    {
                        return;
                    }

                    // The FilterString setter has already started an All search; this call cancels
                    // it if still delayed and searches with SearchItem1. If the same code was
                    // scanned again, the setter returned early and only this search runs.
                    DoFilterItems(SearchFilterCondition.SearchItem1);
                });
                scanPage.OnScanResult += onScanResult;
            });

            return Task.FromResult(0);
        }

        // select item handler
        private async Task SelectItem(object obj)
        {
            var item = obj as IInventoryItem;
            // if item has serialnumbers
            if (item?.AreSerialNumbersPresent ?? false)
            {
                _selectedTruck = item as TruckItemModel;

                await ShowViewModelAsync<SerialNumbersViewModel>(_selectedTruck, true);
            }
            else
            {
                // job item, go back with the selection
                if (IsShowingJobItems)
                {
                    var jobItem = item as JobItemModel;
                    // Stock on the truck for the same Item_No, or 0 when there is no truck list or
                    // no match.
                    var truckItemQuantity = TruckItems?.Where(x => x.Item_No == item.Item_No).FirstOrDefault()?.Qty
                                       ?? 0;
                    Back(ActionTitleConsts.SelectJobPartItem.Text, jobItem, truckItemQuantity);
                }
                else
                {
                    // truck item, go back with the selection
                    var truckItem = item as TruckItemModel;
                    Back(ActionTitleConsts.SelectJobPartItem.Text, truckItem);
                }
            }
        }

        private void InitializeActionSheetoptions()
        {
            // A fresh dictionary each time; Scan and Sync are always present, and any earlier
            // label swap is discarded.
            _actionSheetOptions =
                new ConcurrentDictionary<string, Func<Task>>
                {
                    [Texts.ButtonScan] = ScanBarCodeAsync,
                    [Texts.ButtonSyncItems] = SyncJobItems
                };

            if (!IsShowingJobItems)
            {
                _actionSheetOptions.TryAdd(Texts.ShowAllItems, ChangeDataSource);
            }
        }
    }
}
