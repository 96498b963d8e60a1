/*
 * Base content page whose constructor runs five virtual setup hooks in a fixed order: styles,
 * background colour, padding, toolbar items, then control template. Subclasses change a page's
 * look by overriding these hooks. Overrides run before the derived constructor's own body, so they
 * can't depend on state that body sets. By default the page gets the main background colour and a
 * progress-indicator template, and no styles, padding or toolbar items. Left toolbar items are
 * collected lazily through AddLeftToolbarItem, and OnClose holds a close callback; both raise
 * property-change notifications when replaced.
 */
using System;
using System.Collections.Generic;
using TelnoTor.Mobile.MelleMex.ControlTemplates;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.ViewModels;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    public class BasePage : ContentPage, IClosablePage
    {
        private IList<ToolbarItem> _leftHardwareToolbarItems;

        public IList<ToolbarItem> LeftToolbarItems
        {
            get { return _leftHardwareToolbarItems; }
            private set
            {
                // Assigning the same list again skips the change notification.
                if (Equals(LeftToolbarItems, value)) return;
                _leftHardwareToolbarItems = value;
                OnPropertyChanged(nameof(LeftToolbarItems));
            }
        }

        private Action<object[]> _onClose;

        public Action<object[]> OnClose
        {
            get => _onClose;
            set
            {
                if (Equals(OnClose, value)) return;
                _onClose = value;
                OnPropertyChanged(nameof(OnClose));
            }
        }

        public BasePage()
        {
            SetStyles();
            SetBackgroundColor();
            SetPadding();
            SetToolbarItems();
            SetTemplate();
        }

        protected virtual void SetStyles()
        {
        }

        protected virtual void SetBackgroundColor()
        {
            BackgroundColor = AppStyles.ColorSet.MainPageBackgroundColor;
        }

        protected virtual void SetPadding()
        {
        }

        protected virtual void SetTemplate()
        {
            SetTemplate<ProgressIndicatorBlockableTemplate>();
        }

        protected virtual void SetTemplate<T>()
        {
            // Each use of the template builds a new instance of T.
            this.ControlTemplate = new ControlTemplate(typeof(T));
        }

        protected void SetPagePadding()
        {
            // Replaces the whole padding, so calling this after SetIosStatusBarPadding drops the
            // status-bar offset.
            this.Padding = Dimensions.PagePadding;
        }

        protected void SetIosStatusBarPadding()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                var statusBarHeight = DependencyService.Get<IInfoService>().DeviceStatusBarHeight;

                // Adds to the current padding, so the page padding must already be set. For
                // example, a top of 10 with a status bar of 20 gives 31. Calling it twice adds the
                // offset twice.
                this.Padding = new Thickness(
                    this.Padding.Left,
                    this.Padding.Top + statusBarHeight + 1,
                    this.Padding.Right,
                    this.Padding.Bottom);
            }
        }

        protected virtual void SetToolbarItems()
        {
        }

        public void AddLeftToolbarItem(ToolbarItem item)
        {
            // The list is created on the first add, so LeftToolbarItems stays null until an item
            // has been added.
            if (LeftToolbarItems == null)
            {
                LeftToolbarItems = new List<ToolbarItem>();
            }
            LeftToolbarItems.Add(item);
        }
    }
}
