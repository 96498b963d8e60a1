/*
 * Bindable settings for the right-hand navigation bar label: visibility, colors and text.
 */
namespace TelnoTor.Mobile.MelleMex.Models.UI.NavigationBar
{
    using Xamarin.Forms;

    public class NavBarRightItemModel
    {
        public bool IsHidden { get; set; }

        public Color RightNavBarLabelBackgroundColor { get; set; }

        public Color RightNavBarLabelTextColor { get; set; }

        public string LabelText { get; set; }
    }
}
