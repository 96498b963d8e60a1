/*
 * A navigation page that only forwards its constructors to BaseNavigationPage, so its manual-close
 * flag is always false.
 */
using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.Base
{
    public class ModalNonClosableNavigationPage : BaseNavigationPage
    {
        #region ctor(s)

        public ModalNonClosableNavigationPage()
        {
        }

        public ModalNonClosableNavigationPage(Page root) : base(root)
        {
        }

        public ModalNonClosableNavigationPage(Page root, Action<object[]> onClose) : base(root, onClose)
        {
        }

        #endregion
    }
}
