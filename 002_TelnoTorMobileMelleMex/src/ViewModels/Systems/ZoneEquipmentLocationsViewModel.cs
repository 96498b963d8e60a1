/*
 * Lets the user pick one equipment location for a zone template item and post that choice.
 * Locations are read from local storage where field_list_flag is "Y". They are held twice: as a
 * full original list and as a shown sequence that search narrows and clear restores. Both hold the
 * same item objects, so Selected flags survive filtering. Saving writes the chosen id and
 * description onto Zone, maps it to a ZoneTemplateItemLocal with the job number, posts it and
 * navigates back.
 */
using AutoMapper;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Systems
{
    class ZoneEquipmentLocationsViewModel : JobStateBaseViewModel, IItemSelectableViewModel
    {
        private ZoneTemplateUiModel _zone;
        public ZoneTemplateUiModel Zone
        {
            get => _zone;
            set
            {
                if (Equals(_zone, value)) return;

                _zone = value;
                NotifyPropertyChanged(nameof(Zone));
            }
        }

        private IEnumerable<ZoneEquipmentLocationUiModel> _equipmentLocations;
        public IEnumerable<ZoneEquipmentLocationUiModel> EquipmentLocations
        {
            get => _equipmentLocations;
            set
            {
                if (Equals(EquipmentLocations, value))
                    return;

                _equipmentLocations = value;
                NotifyPropertyChanged(nameof(IsValid));
                NotifyPropertyChanged(nameof(EquipmentLocations));
            }
        }

        private List<ZoneEquipmentLocationUiModel> _equipmentLocationsOriginal;
        public List<ZoneEquipmentLocationUiModel> EquipmentLocationsOriginal
        {
            get => _equipmentLocationsOriginal;
            set
            {
                if (Equals(EquipmentLocationsOriginal, value))
                    return;

                _equipmentLocationsOriginal = value;
                NotifyPropertyChanged(nameof(SearchCommand));
                NotifyPropertyChanged(nameof(ClearSearchQueryCommand));
                NotifyPropertyChanged(nameof(EquipmentLocationsOriginal));
            }
        }

        /// <summary>
        /// SaveCommand uses this as its can-execute, so saving needs a finished load or save and at
        /// least one shown item selected.
        /// </summary>
        public override bool IsValid => !IsBusy && EquipmentLocations?.Any(x => x.Selected) == true;

        public ZoneEquipmentLocationsViewModel(TechJobModel job, ZoneTemplateUiModel zone)
        {
            techJob = job;
            Zone = zone;
            // Loading starts without being awaited; IsBusy stays true until it ends.
            LoadEquipmentLocationsAsync();
        }

        private ICommand _saveCommand;
        public ICommand SaveCommand =>
            _saveCommand ?? (_saveCommand = GetThrottledCommand(async () => await SaveZoneAsync(), () => IsValid));

        private ICommand _searchCommand;
        public ICommand SearchCommand =>
            _searchCommand ?? (_searchCommand = base.GetThrottledCommand(query =>
            {
                if (query is string queryStr)
                    EquipmentLocations = EquipmentLocationsOriginal?.Where(x => x.descr?.ToLower().Contains(queryStr.ToLower()) == true);
            }));

        private ICommand _clearSearchQueryCommand;
        public ICommand ClearSearchQueryCommand =>
            _clearSearchQueryCommand ?? (_clearSearchQueryCommand = base.GetThrottledCommand(() =>
            {
                // Restores the full list; selections made while filtered are kept because the
                // items are shared.
                EquipmentLocations = EquipmentLocationsOriginal;
            }));

        private async Task LoadEquipmentLocationsAsync()
        {
            try
            {
                IsBusy = true;
                List<EquipmentLocationModel> locations = await StorageClient.Get<EquipmentLocationModel>(x => x.field_list_flag == "Y");
                // Both properties get the same list instance, which is what lets clear restore it.
                EquipmentLocations = EquipmentLocationsOriginal = Mapper.Map<List<ZoneEquipmentLocationUiModel>>(locations);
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

        private async Task SaveZoneAsync()
        {
            try
            {
                IsBusy = true;
                // Takes the description of the first selected shown item, then the first shown
                // item with that description. If two locations share a description, the earlier
                // one is saved. With no selection it returns early, and finally still clears
                // IsBusy.
                var selected = EquipmentLocations.FirstOrDefault(x => x.descr == EquipmentLocations.FirstOrDefault(l => l.Selected)?.descr);

                if (selected == null)
                    return;

                Zone.ZoneEquipmentLocationId = selected.equiploc_id;
                Zone.ZoneEquipmentLocationDescription = selected.descr;
                var locationLocal = Mapper.Map<Models.Local.ZoneTemplateItemLocal>(Zone);
                if (locationLocal != null)
                {
                    locationLocal.JobNo = techJob?.JobNo ?? 0;
                }

                // Posts with toast and notification options. BackAsync runs only if the post does
                // not throw; on an exception the page stays open and the error is reported.
                await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(locationLocal, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false);
                await BackAsync();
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

        public void UpdateSelectedItem(object selected)
        {
            // Anything other than a location item is ignored.
            if (!(selected is ZoneEquipmentLocationUiModel uiModel))
                return;

            // Only one location can be selected; hidden items are cleared as well as shown ones.
            EquipmentLocationsOriginal.ForEach(x => x.Selected = false);
            uiModel.Selected = true;
            // IsValid is computed, not stored, so it is raised by hand and Save's can-execute is
            // refreshed.
            NotifyPropertyChanged(nameof(IsValid));
            (SaveCommand as Xamarin.Forms.Command)?.ChangeCanExecute();
        }
    }
}
