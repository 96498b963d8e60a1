/*
 * Grid with one auto-height row that gives every added child its own new star-width column, so the
 * children share the width equally. For example, with three children, each column takes one third.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class HorizontalWeightedLayout : Grid
    {
        public HorizontalWeightedLayout()
        {
            RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        protected override void OnChildAdded(Element child)
        {
            if (child is View view)
            {
                view.HorizontalOptions = LayoutOptions.FillAndExpand;
            }

            base.OnChildAdded(child);

            // The new column's index is Count - 1, and the child is placed in it. The first child
            // goes to column 0.
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });

            SetColumn(child, ColumnDefinitions.Count - 1);
        }
    }
}
