/*
 * Modal version of the custom navigation renderer. It keeps its own reference to the toolbar,
 * found after the base creates its views. It calls UpdateToolbar when the current page changes. On
 * every layout it centers the title, and it calls UpdateToolbar again when the layout did not
 * change and the toolbar still has no navigation icon.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelnoTor.Mobile.MelleMex.Pages.Base.ModalNavigationPage), typeof(TechPortal.Droid.Renderers.ModalNavigationPageRenderer))]
namespace TechPortal.Droid.Renderers
{
    internal partial class ModalNavigationPageRenderer : CustomNavigationPageRenderer
    {
        private Toolbar _toolbar;

        #region constructors and destructors

        public ModalNavigationPageRenderer(Context context) : base(context)
        {
        }

        #endregion

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            base.OnElementChanged(e);

            _toolbar = FindViewById<Toolbar>(Resource.Id.action_bar);
        }
		
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == NavigationPage.CurrentPageProperty.PropertyName)
                UpdateToolbar();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            if (_toolbar != null)
            {
                UpdateTitlePosition();
                // Re-applies the toolbar setup in this case. Changed layouts are left alone
                // because the CurrentPage change already triggers UpdateToolbar.
                if (!changed && _toolbar.NavigationIcon == null)
                    UpdateToolbar();
            }
        }

        /// <summary>
        /// Centers the first TextView child in the toolbar and leaves any later ones alone. For
        /// example, a toolbar measured at 400 px and a title at 120 px give an X of 200 - 60 = 140.
        /// </summary>
        private void UpdateTitlePosition()
        {
            for (int i = 0; i < _toolbar.ChildCount; i++)
                if (_toolbar.GetChildAt(i) is TextView usernameTextView)
                {
                    var toolbarWidth = _toolbar.MeasuredWidth / 2f;
                    var titleWidth = usernameTextView.MeasuredWidth / 2f;
                    usernameTextView.SetX(toolbarWidth - titleWidth);

                    break;
                }
        }
    }
}
