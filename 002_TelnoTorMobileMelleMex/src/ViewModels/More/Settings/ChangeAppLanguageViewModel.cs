/*
 * Language settings screen: it lists every language from LanguageService, marks the current one,
 * and after confirmation switches the language and broadcasts the change through MessagingService.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.ViewModels.More.Settings
{
    internal class ChangeAppLanguageViewModel : BaseChangeSettingsViewModel<Language>
    {
        protected override string ConfirmationText => Texts.SettingsChangeLanguageConfirmMessage;

        protected override async Task ApplyChanges()
        {
            if (!await EnsureApplyChanges())
            {
                return;
            }

            IsBusy = true;
            LanguageService.ChangeLanguage(SelectedItem.Name);
            MessagingService.ChangeAppLanguage();
        }

        protected override void Init()
        {
            // SelectedItem is a new Language object, not an element of Items; the base logic
            // matches them by Name, so the lookup still finds the current language's index.
            SelectedItem = new Language(LanguageService.CurrentLanguage, true);

            Items = new ObservableCollection<Language>(LanguageService.AllLanguages()
                .Select(x => new Language(x, string.Equals(x, SelectedItem.Name))));
            base.Init();
        }
    }
}
