/*
 * Shows an always-visible area above a collapsible area, with a footer button that toggles the
 * collapsible one; content set in XAML goes to the visible area. Every toggle runs through
 * OnCollapse, which animates the collapsible area's height, flips the private _isCollapled flag
 * and copies it into the bindable IsCollapsed. A binding that sets IsCollapsed is routed back into
 * that same toggle. The area starts collapsed: after its first layout, its height request is
 * forced to zero.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [ContentProperty(nameof(VisibleChildren))]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaCollapsibleLayout : AreaLayout
    {
        public static readonly BindableProperty IsFooterShownProperty =
          BindableProperty.Create(nameof(IsFooterShown),
              typeof(bool),
              typeof(AreaCollapsibleLayout),
              true,
              defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Starts true to match _isCollapled; outside changes reach the toggle through
        /// IsCollapsedPropertyChanged.
        /// </summary>
        public static readonly BindableProperty IsCollapsedProperty =
        BindableProperty.Create(nameof(IsCollapsed),
            typeof(bool),
            typeof(AreaCollapsibleLayout),
            true,
            BindingMode.TwoWay,
            propertyChanged: IsCollapsedPropertyChanged);

        public System.Collections.Generic.IList<View> VisibleChildren => visibleArea.Children;
        public System.Collections.Generic.IList<View> CollapsableChildren => collapsableArea.Children;

        /// <summary>
        /// Toggles only on a real outside change; stops when values match, parts are not built yet,
        /// or _isCollapled already equals the new value, as when OnCollapse itself set IsCollapsed.
        /// </summary>
        static void IsCollapsedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var wasCollapsed = (bool)oldValue;
            var isCollapsed = (bool)newValue;

            if (wasCollapsed == isCollapsed)
                return;

            var control = bindable as AreaCollapsibleLayout;
            if (control?.footerButton == null || control.collapsableArea == null)
                return;

            if (control._isCollapled == isCollapsed)
                return;

            control?.ChangeCollapseState();
        }

        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set
            {
                if (IsCollapsed == value)
                    return;

                SetValue(IsCollapsedProperty, value);
                OnPropertyChanged(nameof(IsCollapsed));
            }
        }

        public bool IsFooterShown
        {
            get { return (bool)GetValue(IsFooterShownProperty); }
            set
            {
                if (IsFooterShown == value)
                    return;

                SetValue(IsFooterShownProperty, value);
                OnPropertyChanged(nameof(IsFooterShown));
            }
        }

        bool _isCollapled = true;

        public AreaCollapsibleLayout()
        {
            InitializeComponent();
            collapsableArea.SizeChanged += CollapsableArea_SizeChanged;
        }

        ~AreaCollapsibleLayout()
        {
            if (footerButton != null)
                footerButton.Clicked -= OnCollapse;
        }

        public void ChangeCollapseState()
        {
            OnCollapse(null, null);
        }

        protected void ChangeCollapseButtonState(bool collapsed)
        {
            if (collapsed)
            {
                footerButton.Text = Texts.ButtonShowMore;
            }
            else
            {
                footerButton.Text = Texts.ButtonShowLess;
            }
        }

        /// <summary>
        /// Steps every 16 ms over 150 ms linearly, under the animation name collapse.
        /// </summary>
        protected virtual void Animate(Action<double> animation, double start, double end, Action<double, bool> finished)
        {
            collapsableArea.Animate("collapse", animation, start, end, 16, 150, Easing.Linear, finished);
        }

        protected void ChangeFooterButtonTitle()
        {
            ChangeCollapseButtonState(_isCollapled);
        }

        void OnCollapse(object sender, EventArgs e)
        {
            // When collapsed, goes from 0 to -1, the unset height request, so the area sizes to
            // its content again; when expanded, goes the other way.
            int from = _isCollapled ? 0 : -1;
            int to = _isCollapled ? -1 : 0;

            Animate(input =>
            {
                collapsableArea.HeightRequest = input;
            }, from, to, null);

            // The flag is flipped first so the property-changed guard sees equal values and skips
            // a second toggle.
            _isCollapled = !_isCollapled;
            IsCollapsed = _isCollapled;

            ChangeFooterButtonTitle();
        }

        void CollapsableArea_SizeChanged(object sender, EventArgs e)
        {
            // Runs once: the first layout with a positive height while collapsed pins the height
            // to zero, then unsubscribes so later resizes are left alone.
            if (collapsableArea.Height > 0 && _isCollapled)
            {
                collapsableArea.HeightRequest = 0;
                collapsableArea.SizeChanged -= CollapsableArea_SizeChanged;
                ChangeFooterButtonTitle();
            }
        }
    }
}
