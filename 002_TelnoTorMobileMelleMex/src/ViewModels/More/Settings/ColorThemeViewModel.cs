/*
 * Color theme settings screen that offers only Light and Dark; a confirmed pick is stored in
 * Helper.Settings.AppTheme and applied through MessagingService.ApplyTheme.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.Constants;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More.Settings
{
    internal class ColorThemeViewModel : BaseChangeSettingsViewModel<Theme>
    {
        protected override string ConfirmationText => Texts.SettingsChangeThemeConfirmMessage;

        protected override void Init()
        {
            SelectedItem = new Theme(ThemeService.Name, true);

            // If ThemeService.Name matches neither option, no item is marked selected and the
            // saved baseline index is -1, so a cancelled change leaves SelectedItem null.
            Items = new ObservableCollection<Theme>(new[] { AppThemeName.Light, AppThemeName.Dark }.Select(x => new Theme(x, string.Equals(x, SelectedItem.Name))));
            base.Init();
        }

        protected override async Task ApplyChanges()
        {
            if (!await EnsureApplyChanges())
            {
                return;
            }

            // IsBusy covers the settings write and the theme message, and is cleared once both
            // have run.
            IsBusy = true;
            Helper.Settings.AppTheme = SelectedItem.Name;
            MessagingService.ApplyTheme();
            IsBusy = false;
        }
    }
}
