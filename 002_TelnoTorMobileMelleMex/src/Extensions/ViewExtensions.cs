using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Extensions
{
    /// <summary>
    /// Sides of a Thickness that the margin helpers change; Horizontal and Vertical change both
    /// sides of that direction.
    /// </summary>
    public enum ThicknessSide
    {
        Left,
        Top,
        Right,
        Bottom,
        Horizontal,
        Vertical
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// Gives the element the style registered under the key; class-keyed styles are found only
        /// this way, never applied implicitly.
        /// </summary>
        public static void SetStyleWithClass(this VisualElement element, string styleKey)
        {
            element.Style = AppStyles.GetStyle(styleKey);
        }

        /// <summary>
        /// The thickness with the given side (or both sides of a direction) set to the value.
        /// </summary>
        public static Thickness Modify(this Thickness thickness, ThicknessSide side, double value)
        {
            switch (side)
            {
                case ThicknessSide.Left:
                    thickness.Left = value;
                    break;
                case ThicknessSide.Top:
                    thickness.Top = value;
                    break;
                case ThicknessSide.Right:
                    thickness.Right = value;
                    break;
                case ThicknessSide.Bottom:
                    thickness.Bottom = value;
                    break;
                case ThicknessSide.Horizontal:
                    thickness.Left = value;
                    thickness.Right = value;
                    break;
                case ThicknessSide.Vertical:
                    thickness.Top = value;
                    thickness.Bottom = value;
                    break;
            }

            return thickness;
        }

        /// <summary>
        /// Sets one side of the view's margin, keeping the others.
        /// </summary>
        public static void ModifyMargin(this View view, ThicknessSide side, double value)
        {
            view.Margin = view.Margin.Modify(side, value);
        }

        /// <summary>
        /// Adds the value to one side of the view's current margin.
        /// </summary>
        public static void AddMargin(this View view, ThicknessSide side, double value)
        {
            var margin = view.Margin;
            switch (side)
            {
                case ThicknessSide.Left:
                    margin.Left += value;
                    break;
                case ThicknessSide.Top:
                    margin.Top += value;
                    break;
                case ThicknessSide.Right:
                    margin.Right += value;
                    break;
                case ThicknessSide.Bottom:
                    margin.Bottom += value;
                    break;
                case ThicknessSide.Horizontal:
                    margin.Left += value;
                    margin.Right += value;
                    break;
                case ThicknessSide.Vertical:
                    margin.Top += value;
                    margin.Bottom += value;
                    break;
            }

            view.Margin = margin;
        }
    }
}
