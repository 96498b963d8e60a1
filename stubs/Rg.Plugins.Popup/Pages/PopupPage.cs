// Stand-in for Rg.Plugins.Popup (package Rg.Plugins.Popup): a page shown above the current page.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        /// <summary>
        /// A back press not handled by the popup closes it (see Popup.SendBackPressed).
        /// </summary>
        protected override bool OnBackButtonPressed() => false;

        /// <summary>
        /// What the platform calls on a tap outside the popup's content: the popup is closed when
        /// CloseWhenBackgroundIsClicked is set.
        /// </summary>
        public async void SendBackgroundClick()
        {
            if (CloseWhenBackgroundIsClicked && Services.PopupNavigation.Instance.PopupStack.Contains(this))
                await Services.PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
