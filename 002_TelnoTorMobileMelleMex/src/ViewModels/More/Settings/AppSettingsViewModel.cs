/*
 * Settings menu view model whose four commands each open one settings screen: color theme,
 * appointments, language or About.
 */
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.ViewModels.More.Settings.About;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More.Settings
{
    internal class AppSettingsViewModel : MoreStateBaseViewModel
    {
        #region Commands
        ICommand _colorThemeCommand;
        /// <summary>
        /// Each command is built on first read and stored in its field, so every later read returns
        /// the same instance; none of them passes constructor arguments to the view model it opens.
        /// </summary>
        public ICommand ColorThemeCommand
        {
            get { return _colorThemeCommand ?? (_colorThemeCommand = CreateShowVmCommand<ColorThemeViewModel>()); }
        }

        ICommand _appointmentsCommand;
        public ICommand AppointmentsCommand
        {
            get { return _appointmentsCommand ?? (_appointmentsCommand = CreateShowVmCommand<AppointmentsSettingsViewModel>()); }
        }

        ICommand _languageCommand;
        public ICommand LanguageCommand
        {
            get { return _languageCommand ?? (_languageCommand = CreateShowVmCommand<ChangeAppLanguageViewModel>()); }
        }

        ICommand _aboutCommand;
        public ICommand AboutCommand
        {
            get { return _aboutCommand ?? (_aboutCommand = CreateShowVmCommand<AboutViewModel>()); }
        }
        #endregion
    }
}
