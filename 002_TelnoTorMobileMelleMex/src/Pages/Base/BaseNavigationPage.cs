/*
 * A navigation page base that applies the app's toolbar colours when it is constructed and holds a
 * close callback that takes an object array, raising property-changed when the callback is
 * replaced.
 */
using System;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.Base
{
    public abstract class BaseNavigationPage : NavigationPage, IClosablePage
    {
        public Action<object[]> OnClose
        {
            get => _onClose;
            set
            {
                // Assigning the same delegate again returns early, so no property-changed
                // notification is raised.
                if (Equals(OnClose, value))
                {
                    return;
                }

                _onClose = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set by the three-argument constructor; the shorter constructors pass false.
        /// </summary>
        protected bool InvokeOnManualClose;

        #region ctor(s)
        /// <summary>
        /// Without a root page, OnClose stays null and only the toolbar colours are set.
        /// </summary>
        protected BaseNavigationPage()
        {
            SetToolbarColor();
        }

        protected BaseNavigationPage(Page root) : this(root, null)
        {
        }

        protected BaseNavigationPage(Page root, Action<object[]> onClose) : this(root, onClose, false)
        {
        }

        protected BaseNavigationPage(Page root, Action<object[]> onClose, bool invokeOnManualClose) : base(root)
        {
            OnClose = onClose;
            InvokeOnManualClose = invokeOnManualClose;
            SetToolbarColor();
        }

        #endregion

        void SetToolbarColor()
        {
            BarTextColor = AppStyles.ColorSet.MainLabelTextColor;
            BarBackgroundColor = AppStyles.ColorSet.MainSecondaryColor;
        }

        #region IClosablePage member(s)
        Action<object[]> _onClose;

        #endregion

    }
}
