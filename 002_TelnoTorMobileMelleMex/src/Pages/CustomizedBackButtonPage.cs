/*
 * Sets a page's back-button caption from the page it will return to, and can pass back presses to
 * its view model. The constructor binds the override flag to the binding context and picks the
 * caption. The hardware back press and CustomBackButtonHandler both call
 * GetIsBackButtonPressHandled when the binding context is a BaseNavigationViewModel.
 */
using System.Linq;
using System.Threading.Tasks;
using SignaturePad.Forms;
using TechPortal.Extensions;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.ViewModels;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    public class CustomizedBackButtonPage : BasePage
    {
        #region Properties

        /// <summary>
        /// Defaults to true, and Init binds it to the binding context's property of the same name.
        /// </summary>
        public static readonly BindableProperty IsBackButtonOverrideEnabledProperty =
            BindableProperty.Create(nameof(IsBackButtonOverrideEnabled), typeof(bool), typeof(CustomizedBackButtonPage),
                true);

        private string _backButtonTitle;
        public string BackButtonTitle
        {
            get => _backButtonTitle;
            set
            {
                // Uses an ordinal comparison, so values that differ only by case still raise a
                // change; assigning an equal value raises nothing.
                if (!string.Equals(_backButtonTitle, value, System.StringComparison.Ordinal))
                {
                    _backButtonTitle = value;
                    OnPropertyChanged(nameof(BackButtonTitle));
                }
            }
        }

        public bool IsBackButtonOverrideEnabled
        {
            get => (bool)GetValue(IsBackButtonOverrideEnabledProperty);
            set
            {
                if (IsBackButtonOverrideEnabled != value)
                {
                    SetValue(IsBackButtonOverrideEnabledProperty, value);
                    OnPropertyChanged(nameof(IsBackButtonOverrideEnabled));
                }
            }
        }

        private void Init()
        {
            // The flag follows whichever view model is set as BindingContext later.
            this.SetBinding(IsBackButtonOverrideEnabledProperty, nameof(IsBackButtonOverrideEnabled));
            SetBackButton();
        }

        public CustomizedBackButtonPage()
        {
            Init();
        }

        #endregion

        protected override bool OnBackButtonPressed()
        {
            BaseNavigationViewModel vm = this.BindingContext as BaseNavigationViewModel;
            // Checks the view model's own flag, not this page's bound property. When the flag is
            // set, the press goes to the view model, and returning true stops Xamarin.Forms from
            // popping the page.
            if (vm is { IsBackButtonOverrideEnabled: true })
            {
                vm.GetIsBackButtonPressHandled(null);
                return true;
            }

            return base.OnBackButtonPressed();
        }

        public void SetBackButton()
        {
            if (Application.Current.MainPage != null)
            {
                // Reads the top of the current page's navigation stack. When called from the
                // constructor, this page has not been pushed yet.
                var previousPage = App.CurrentPage?.Navigation?.NavigationStack?.LastOrDefault();
                if (previousPage is TechJobPage)
                {
                    BackButtonTitle = Texts.BackToJobButton;
                }
                else if (previousPage is ModalNavigationPage)
                {
                    BackButtonTitle = Texts.ModalPageBackButton;
                }
                else if (!string.IsNullOrWhiteSpace(previousPage?.Title?.ConvertToBackButtonTitle()))
                {
                    BackButtonTitle = previousPage?.Title?.ConvertToBackButtonTitle();
                }
                else
                {
                    BackButtonTitle = Texts.NavButtonTitleBack;
                }
            }
        }

        public virtual async Task CustomBackButtonHandler(string actionName = null, params object[] args)
        {
            // Does nothing when the binding context is not a BaseNavigationViewModel.
            if (BindingContext is BaseNavigationViewModel vm)
            {
                await vm.GetIsBackButtonPressHandled(actionName, args);
            }
        }
    }
}
