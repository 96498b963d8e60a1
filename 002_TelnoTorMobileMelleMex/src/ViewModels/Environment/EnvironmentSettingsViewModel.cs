/*
 * Lists the environment settings stored on the device and switches which one is active. Loading
 * reads the local table first; if it is empty, it fetches environments from the misc service,
 * inserts them and reads the table again. ChangeActive writes the new selection to storage and
 * hands it to EnvironmentService, then logs the user out and redirects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Environment
{
    class EnvironmentSettingsViewModel : MoreStateBaseViewModel
    {
        List<EnvironmentSettingsModel> environments;
        public List<EnvironmentSettingsModel> Environments
        {
            get => environments;
            set
            {
                if (Equals(Environments, value))
                    return;

                environments = value;
                NotifyPropertyChanged();
            }
        }

        public EnvironmentSettingsViewModel()
        {
            LoadEnvironments();
        }

        /// <summary>
        /// Entries are matched by Id; every other entry is set inactive, and every entry is saved
        /// whether or not it changed. The logout and redirect follow once all entries are saved.
        /// </summary>
        public async Task ChangeActive(EnvironmentSettingsModel model, bool isActive)
        {
            foreach (var result in Environments)
            {
                if (result.Id != model.Id)
                {
                    result.IsActive = false;
                }
                else
                {
                    EnvironmentService.SetEnvironment(result);
                }

                _db.Save(result);

            }
            await LoginHelper.LogOutAndRedirectAsync(App.DataClient, DependencyResolutionManager.Resolve<IAppService>());
        }

        async Task LoadEnvironments()
        {
            IsBusy = true;

            try
            {
                await LoadLocalEnvironments();

                if (Environments.Count == 0)
                {
                    await LoadExternalEnvironments();
                    // The second read makes Environments hold the rows as stored, not the list the
                    // service returned.
                    await LoadLocalEnvironments();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                // An empty list replaces the list only when none was ever loaded, so a list loaded
                // before the failure stays shown.
                if (Environments == null)
                    Environments = new List<EnvironmentSettingsModel>();
            }
            finally
            {
                IsBusy = false;
            }
        }

        async Task LoadExternalEnvironments()
        {
            var svc = DependencyResolutionManager.Resolve<IMiscServiceClient>();
            var environments = await svc.GetEnvironments();

            await SaveEnvironments(environments);
        }

        async Task LoadLocalEnvironments()
        {
            var list = await _db.Get<EnvironmentSettingsModel>();
            Environments = list;
        }

        async Task SaveEnvironments(List<EnvironmentSettingsModel> environments)
        {
            await _db.InsertAll(environments);
        }
    }
}
