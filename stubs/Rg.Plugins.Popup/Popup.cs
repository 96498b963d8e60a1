// Stand-in for Rg.Plugins.Popup (package Rg.Plugins.Popup): the platform's back button goes to the top popup first.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>
        /// With a popup shown, the top popup gets the back press (its OnBackButtonPressed); unless it
        /// handles it, the popup is closed. With none shown, the given back action runs. Returns true
        /// when a popup took the press.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var top = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (top == null)
            {
                backPressedHandler?.Invoke();
                return false;
            }

            if (!top.SendBackButtonPressed())
                PopupNavigation.Instance.RemovePageAsync(top);
            return true;
        }
    }
}
