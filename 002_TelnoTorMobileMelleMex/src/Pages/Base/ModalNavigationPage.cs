using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.Base
{
    /// <summary>
    /// A modal navigation page the user may close with Back at its root page. Closed by its view
    /// model (CloseModalAsync), OnClose runs as for every BaseNavigationPage; closed by hand, it
    /// runs only when InvokeOnManualClose is set.
    /// </summary>
    public class ModalNavigationPage : BaseNavigationPage
    {
        #region ctor(s)

        public ModalNavigationPage(Page root, Action<object[]> onClose, bool invokeOnManualClose) : base(root, onClose, invokeOnManualClose)
        {
        }

        #endregion

        protected override bool OnBackButtonPressed()
        {
            // The page's own back handling comes first, then the pages pushed on this modal.
            if (CurrentPage.SendBackButtonPressed())
                return true;

            if (Navigation.NavigationStack.Count > 1)
            {
                Navigation.PopAsync();
                return true;
            }

            // At the root the press closes the modal by hand.
            if (InvokeOnManualClose)
                OnClose?.Invoke(new object[0]);

            Navigation.PopModalAsync();
            return true;
        }
    }
}
