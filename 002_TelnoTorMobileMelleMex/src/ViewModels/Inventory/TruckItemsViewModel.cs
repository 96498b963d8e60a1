/*
 * Shows the truck's inventory, either in general or for one job, with text filtering, several sort
 * orders and a flag for parts that other jobs may use up. Construction sets up the sort options
 * and the command, then starts loading without awaiting it. Loading fetches truck items, works out
 * availability against job parts, puts today's parts first and fills UiTruckItems through
 * DoFilter. TruckItems holds the sorted full list and UiTruckItems the filtered subset; each sort
 * ends in DoFilter so the two stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Inventory
{
    internal class TruckItemsViewModel : JobStateBaseViewModel
    {
        private string _filterString;
        private TruckItemModel _selectedModel;
        /// <summary>
        /// Only "Asc" is tested by DoSort; any other direction value takes the descending branch.
        /// </summary>
        private const string _itemsOrderAsc = "Asc";
        private const string _itemsOrderDesc = "Desc";
        /// <summary>
        /// The sort options are localized display strings, and ItemsOrder is compared against these
        /// same strings.
        /// </summary>
        private readonly string TruckItemOrderToday = Texts.SortingToday;
        private readonly string TruckItemOrderItemNo = Texts.SortingItemNo;
        private readonly string TruckItemOrderDescr = Texts.SortingDesc;
        private readonly string TruckItemOrderQty = Texts.SortingQty;
        private string _itemsOrder = string.Empty;
        /// <summary>
        /// Filled by GetItemsAsync and read by SortByToday; it stays null until the first load has
        /// finished.
        /// </summary>
        private List<JobPartModel> _todayParts;
        private bool _mayCauseInsufficient;
        private string _itemsOrderDirection;
        private ICommand _changeItemOrder;
        private List<TruckItemModel> _truckItems;
        private IEnumerable<IInventoryItem> _uiTruckItems;
        private List<string> _itemsOrders;

        /// <summary>
        /// Viewmodel for General Job Parts
        /// </summary>
        public TruckItemsViewModel()
        {
            Init();
        }

        /// <summary>
        /// Viewmodel for For Job
        /// </summary>
        /// <param name="job"></param>
        public TruckItemsViewModel(TechJobModel job)
        {
            this.techJob = job;
            Init();
        }

        /// <summary>
        /// With no job set, only the prefix text is returned.
        /// </summary>
        public string JobNo => $"{Texts.JobNum}{techJob?.JobNo}";

        public bool MayCauseInsufficient
        {
            get => _mayCauseInsufficient;
            set
            {
                if (_mayCauseInsufficient == value)
                    return;

                _mayCauseInsufficient = value;
                NotifyPropertyChanged();
            }
        }

        public string FilterString
        {
            get => _filterString;
            set
            {
                if (String.Equals(_filterString, value, StringComparison.Ordinal))
                    return;

                _filterString = value;
                NotifyPropertyChanged();
                DoFilter();
            }
        }

        public string ItemsOrderDirection
        {
            get => _itemsOrderDirection;
            set
            {
                if (String.Equals(_itemsOrderDirection, value, StringComparison.Ordinal))
                    return;

                _itemsOrderDirection = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsRelatedToJob => techJob != null;

        public ICommand ChangeItemOrder
        {
            get => _changeItemOrder;
            private set
            {
                if (Equals(_changeItemOrder, value))
                    return;

                _changeItemOrder = value;
                NotifyPropertyChanged();
            }
        }

        public List<TruckItemModel> TruckItems
        {
            get => _truckItems;
            set
            {
                // Lists are compared by reference, so each newly sorted list counts as a change
                // and also refreshes EmptyInventoryVisible.
                if (Equals(TruckItems, value))
                    return;

                _truckItems = value;
                NotifyPropertyChanged(nameof(EmptyInventoryVisible));
                NotifyPropertyChanged();
            }
        }

        public IEnumerable<IInventoryItem> UiTruckItems
        {
            get => _uiTruckItems;
            set
            {
                if (Equals(UiTruckItems, value))
                    return;

                _uiTruckItems = value;
                NotifyPropertyChanged();
            }
        }

        public TruckItemModel SelectedInventory
        {
            get => _selectedModel;
            set
            {
                if (_selectedModel == value)
                    return;

                // Null items and items without serial numbers are ignored, so only items with
                // serials open details.
                if (value == null || !value.AreSerialNumbersPresent)
                    return;

                // The backing field is kept null and then notified, so the bound selection clears
                // after every pick.
                _selectedModel = null;
                NotifyPropertyChanged();
                ShowInventoryItemDetails(value);
            }
        }

        public List<string> ItemsOrders
        {
            get => _itemsOrders;
            set
            {
                if (Equals(ItemsOrders, value))
                    return;

                _itemsOrders = value;
                NotifyPropertyChanged();
            }
        }

        public string ItemsOrder
        {
            get => _itemsOrder;
            set
            {
                if (!Equals(value, _itemsOrder))
                {
                    _itemsOrder = value;
                    NotifyPropertyChanged();
                    // Any new order value resorts the list at once, using the current direction.
                    DoSort();
                }
            }
        }

        public string EmptyInventory => this.techJob == null ? Texts.EmptyInventory : Texts.EmptyInventoryForJob;

        public bool EmptyInventoryVisible => this.TruckItems != null && !this.TruckItems.Any();

        private void Init()
        {
            ItemsOrders = new List<string> { TruckItemOrderToday, TruckItemOrderItemNo, TruckItemOrderDescr, TruckItemOrderQty };
            // TruckItems is still null here, so the DoSort run by this setter returns without
            // sorting.
            ItemsOrder = TruckItemOrderToday;
            ItemsOrderDirection = _itemsOrderAsc;
            InitCommands();
            // Not awaited, so the constructor returns while loading goes on; GetDataAsync reports
            // its own errors.
            GetDataAsync();
        }

        private void InitCommands()
        {
            // Each run moves to the next order in the cycle item number, description, quantity,
            // today, and back to item number; any other value also goes to item number.
            ChangeItemOrder = GetThrottledCommand(() =>
            {
                if (ItemsOrder == TruckItemOrderItemNo)
                {
                    ItemsOrder = TruckItemOrderDescr;
                }
                else if (ItemsOrder == TruckItemOrderDescr)
                {
                    ItemsOrder = TruckItemOrderQty;
                }
                else if (_itemsOrder == TruckItemOrderQty)
                {
                    ItemsOrder = TruckItemOrderToday;
                }
                else
                {
                    ItemsOrder = TruckItemOrderItemNo;
                }

                DoSort();
            });
        }

        /// <summary>
        /// An empty filter shows the whole sorted list, otherwise SearchHelper matches the filter
        /// against items using SearchFilterCondition.All; cancellation is ignored and other errors
        /// are reported.
        /// </summary>
        private void DoFilter()
        {
            try
            {
                IsBusy = true;
                if (!String.IsNullOrEmpty(FilterString))
                {
                    UiTruckItems =
                        SearchHelper.GetMatchingItems(FilterString, TruckItems, SearchFilterCondition.All);
                }
                else
                {
                    UiTruckItems = TruckItems;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Chooses the sort by comparing ItemsOrder with the option labels, then refilters so
        /// UiTruckItems follows the new order.
        /// </summary>
        private void DoSort()
        {
            IsBusy = true;
            if (TruckItems == null)
                return;

            if (ItemsOrder == TruckItemOrderToday)
            {
                SortByToday();
            }
            else if (ItemsOrder == TruckItemOrderItemNo)
            {
                TruckItems = ItemsOrderDirection == _itemsOrderAsc
                    ? TruckItems.OrderBy(i => i.Item_No).ToList()
                    : TruckItems.OrderByDescending(i => i.Item_No).ToList();
            }
            else if (ItemsOrder == TruckItemOrderDescr)
            {
                TruckItems = ItemsOrderDirection == _itemsOrderAsc
                    ? TruckItems.OrderBy(i => i.Descr).ToList()
                    : TruckItems.OrderByDescending(i => i.Descr).ToList();
            }
            else if (ItemsOrder == TruckItemOrderQty)
            {
                TruckItems = ItemsOrderDirection == _itemsOrderAsc
                    ? TruckItems.OrderByDescending(i => i.Qty).ToList()
                    : TruckItems.OrderByDescending(i => i.Qty).ToList();
            }
            else
            {
                // Any order that matches no label sorts required items first, then by the largest
                // QtyRequired.
                TruckItems = TruckItems.OrderByDescending(i => i.Required).ThenByDescending(i => i.QtyRequired).ToList();
            }
            DoFilter();
            IsBusy = false;
        }

        private void SortByToday()
        {
            // For example, with truck items A, B, C and today's parts for C and A, the result is C
            // and A ordered with missing items first and then by QtyRequired descending, followed
            // by B in its earlier order.
            var todaysItems = _todayParts.Select(p => p.item_no);
            var items = TruckItems.Where(itm => todaysItems.Contains(itm.Item_No))
                .OrderByDescending(el => el.Missing).ThenByDescending(el => el.QtyRequired).ToList();
            items.AddRange(TruckItems.Where(itm => !todaysItems.Contains(itm.Item_No)).ToList());
            TruckItems = items;
        }

        private async Task GetDataAsync()
        {
            try
            {
                IsBusy = true;
                TruckItems = await GetItemsAsync();
                SortByToday();
                DoFilter();
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        private async Task<List<TruckItemModel>> GetItemsAsync()
        {
            var truckItems = await InventoryHelper.GetTruckItemsAsync(empNo);
            // A job number above zero loads only that job's parts; otherwise the parts of all
            // active and assigned jobs are used.
            var jobParts = techJob?.JobNo > 0 ? await InventoryHelper.GetJobPartsAsync(techJob.JobNo) : await InventoryHelper.GetJobPartsOfActiveAndAssignedJobsAsync();
            // Kept for the "today" sort, with the date passed as the day after today.
            _todayParts = await InventoryHelper.GetJobPartsOfActiveAndAssignedJobsAsync(DateTime.Today.AddDays(1));

            // The last argument tells the helper whether availability is being worked out for one
            // job.
            truckItems = InventoryHelper.CalculateInventoryAvailability(truckItems, jobParts, techJob?.JobNo > 0);

            if (techJob?.JobNo > 0)
            {
                var allJobParts = await InventoryHelper.GetJobPartsOfActiveAndAssignedJobsAsync();
                //subtract items needed to do other jobs from avaible to make it more accurate
                if (allJobParts != null && allJobParts.Any())
                {
                    // The parts that other jobs need are grouped by item number, with their
                    // quantities summed for each item.
                    var allAssignedParts = allJobParts.Where(el => el.job_no != techJob?.JobNo)
                    .GroupBy(p => p.item_no).Select(p => new
                    {
                        p.Key,
                        Quantity = p.Sum(q => q.quantity)
                    }).ToList();

                    allAssignedParts.ForEach(itm =>
                    {
                        var aim = truckItems.FirstOrDefault(titm => titm.Item_No == itm.Key);
                        if (aim != null)
                            aim.QtySubtracted = !aim.Missing && (itm.Quantity + aim.QtyRequired) > aim.Qty;
                    });
                }
            }
            // False when the list is null or when no item is flagged.
            MayCauseInsufficient = truckItems?.Any(el => el.QtySubtracted) ?? false;

            return truckItems;
        }

        private async void ShowInventoryItemDetails(TruckItemModel model)
        {
            try
            {
                // The model and false are passed as navigation arguments; failures are reported
                // rather than thrown, since this method is async void.
                await ShowViewModelAsync<SerialNumbersViewModel>(new object[] { model, false });
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }
    }
}
