/*
 * A popup that shows the given title, slides up from the bottom, stays three seconds, slides back
 * down and removes itself. The first size allocation starts the animation.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToastPage : PopupPage
    {
		/// <summary>
		/// Set when the animation starts and never cleared, so later layout passes do not restart
		/// it.
		/// </summary>
		bool _isAnimating;

		public ToastPage(string title)
        {
            InitializeComponent();

            // Lets touches pass through to the page underneath.
            InputTransparent = true;
            titleLabel.Text = title;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // force the pop animation to show itself
            if (!this._isAnimating)
            {
				ToastAnimation();
            }
        }

		async void ToastAnimation()
		{
			_isAnimating = true;
			// Sliding elegant from bottom
			toastView.TranslationY = toastView.Height;
			await toastView.TranslateTo(0, 0, 250);

			await Task.Delay(3000);

			// Coming down
			await toastView.TranslateTo(0, toastView.Height, 250);

			// removing popup
			if (PopupNavigation.Instance.PopupStack.Contains(this))
				await PopupNavigation.Instance.RemovePageAsync(this);
		}
	}
}
