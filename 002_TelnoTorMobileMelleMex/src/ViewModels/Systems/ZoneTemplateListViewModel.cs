/*
 * Fetches the zone templates for the job's system from the systems service. Each zone is then
 * labelled with the description of its equipment location from the local database. Loading starts
 * from the constructor and again from the action that GetOnClosePageAction returns. A zone can be
 * opened in a modal equipment-locations view through the command.
 */
using Xamarin.Essentials;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Systems
{
    internal class ZoneTemplateListViewModel : JobStateBaseViewModel
    {
        #region Public properties

        private List<ZoneTemplateUiModel> _zones;
        public List<ZoneTemplateUiModel> Zones
        {
            get => _zones;
            set
            {
                if (Equals(Zones, value)) return;
                _zones = value;
                NotifyPropertyChanged(nameof(Zones));
            }
        }

        #endregion

        public ZoneTemplateListViewModel(TechJobModel job)
        {
            techJob = job;
            // This call is not awaited, so the constructor returns before the zones arrive.
            // Exceptions inside GetZonesAsync's try block are reported rather than thrown.
            GetZonesAsync();
        }

        #region Commands
        private ICommand _pickEquipmentLocationsCommand;
        /// <summary>
        /// The command is built on first access and cached in the field.
        /// </summary>
        public ICommand PickEquipmentLocationsCommand =>
            _pickEquipmentLocationsCommand ?? (_pickEquipmentLocationsCommand =
                this.CreateShowModalVmParamCommand<ZoneEquipmentLocationsViewModel, ZoneTemplateUiModel>());
        #endregion
        private async Task GetZonesAsync()
        {
            // A missing, zero or negative system number shows an alert and returns before any
            // fetch, leaving Zones as it was.
            if (!techJob.systemNo.HasValue || techJob.systemNo.Value <= 0)
            {
                await PopupService.ShowErrorAlert(Texts.ZoneTemplateInvalidSystemNo);
                return;
            }

            try
            { 
                IsBusy = true;
                var client = new SystemsServiceClient();
                var tmpZones = await client.GetZoneTemplateForSystemAsync(techJob.systemNo.Value);
                var allEquipmentLocations =
                    await _db.Get<EquipmentLocationModel>(x => x.field_list_flag == "Y", false);
                foreach (var item in tmpZones)
                {
                    // Stored ids are compared with all spaces removed, so "AB 12" matches a zone
                    // id of "AB12". The first match wins, and no match leaves the description
                    // null.
                    item.ZoneEquipmentLocationDescription = allEquipmentLocations
                        .FirstOrDefault(x => x.equiploc_id?.Replace(" ", "") ==
                                             item.ZoneEquipmentLocationId)?.descr;
                }
                Zones = tmpZones;
            
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
            finally
            {
                // This runs after success or a reported failure, so the busy state never stays
                // set.
                IsBusy = false;
            }
        }

        public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
        {
            // The actionName and job arguments are not used. Each call to the returned action
            // reloads the zones from scratch.
            return async args =>
            {
                NotifyPropertyChanged(nameof(Zones));
                await GetZonesAsync();
            };
        }
    }
}
