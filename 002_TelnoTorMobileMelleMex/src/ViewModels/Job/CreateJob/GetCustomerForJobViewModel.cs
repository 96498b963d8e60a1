/*
 * Lets the user pick a customer or a site for a new job from a list that can be filtered by text.
 * The constructor hands the list to SetItemsAsync without awaiting; after a short delay the full
 * list and the shown list are both set on the main thread, the busy flag is cleared and the
 * callback runs. Filtering builds a subset from AllItems into Items, clearing restores AllItems,
 * and selecting navigates back with the item under a title chosen by its type. The page title is
 * likewise chosen by the type of the first item only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Resources;
using TechPortal.Common.Models;
using TechPortal.Extensions;
using Xamarin.Essentials;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job.CreateJob
{
    internal class GetCustomerForJobViewModel : JobStateBaseViewModel
    {
        #region  Commands

        /// <summary>
        /// Each command is created on first read and cached in these fields.
        /// </summary>
        private ICommand _selectItemCommand;
        private ICommand _clearCommand;
        private ICommand _filterCommand;
        #endregion

        #region

        public string Title
        {
            get
            {
                // Only the first item decides: an empty list or a non-Customer first item gives
                // the site title.
                if (!(AllItems.FirstOrDefault() is Customer))
                    return Texts.SelectSite;

                return Texts.SelectCustomer;
            }
        }

        private List<BaseEntityWithAddress> _items = new List<BaseEntityWithAddress>();
        public List<BaseEntityWithAddress> Items
        {
            get => _items;
            set
            {
                if (Equals(Items, value)) return;

                _items = value;
                NotifyPropertyChanged();
            }
        }

        private List<BaseEntityWithAddress> _allItems = new List<BaseEntityWithAddress>();

        public List<BaseEntityWithAddress> AllItems
        {
            get => _allItems;
            set
            {
                if (Equals(AllItems, value)) return;

                _allItems = value;
                NotifyPropertyChanged(nameof(Title));
                NotifyPropertyChanged(nameof(ClearCommand));
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region Ctor

        public GetCustomerForJobViewModel(List<BaseEntityWithAddress> items, Action callback)
        {
            // Not awaited, so the constructor returns while both lists are still empty and IsBusy
            // is true.
            SetItemsAsync(items, callback);
        }

        private async Task SetItemsAsync(List<BaseEntityWithAddress> items, Action callback)
        {
            IsBusy = true;
            // After the delay the method resumes off the caller's context, so the list assignment
            // below is marshalled back to the main thread.
            await Task.Delay(1).ConfigureAwait(false);
            EssentialsService.InvokeOnMainThread(() =>
            {
                try
                {
                    AllItems = items;
                    Items = items;
                }
                finally
                {
                    // Runs even if setting the lists throws, so the busy flag is cleared and the
                    // caller's callback still fires.
                    IsBusy = false;
                    callback?.Invoke();
                }
            });
        }

        private async Task FilterItems(string filter)
        {
            // A null or empty filter keeps every item; otherwise an item stays if its name, city
            // or either address line contains the filter, ignoring case. A null field never
            // matches, since the null-conditional result compared with 0 is false. Example: "main"
            // keeps an item whose first address line is "12 Main St".
            var items = AllItems.Where(el => string.IsNullOrEmpty(filter) ||
                                             el.Name?.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                                             el.City?.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                                             el.Address1?.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                                             el.Address2?.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0).ToList();
            Items = items;
        }

        #endregion

        #region Commands Actions

        private async Task SelectItem(object item)
        {
            // Anything that is not a Customer, null included, is returned under the site action
            // title.
            var actionTitle = item is Customer
                ? ActionTitleConsts.SelectCustomer.Text
                : ActionTitleConsts.SelectSite.Text;
            await BackAsync(actionTitle, item);
        }

        #endregion


        #region Commands



        public ICommand SelectItemCommand => _selectItemCommand ?? (_selectItemCommand = GetThrottledCommand(async x => await SelectItem(x)));
        /// <summary>
        /// The parameter is cast to string; a null parameter passes the cast and shows every item.
        /// </summary>
        public ICommand FilterCommand => _filterCommand ?? (_filterCommand = GetThrottledCommand(async x => await FilterItems((string)x)));

        public ICommand ClearCommand => _clearCommand ?? (_clearCommand = GetThrottledCommand(() =>
            {
                // Restores the full list by reference; nothing about the filter text itself is
                // reset here.
                Items = AllItems;
            }));

        #endregion


    }
}
