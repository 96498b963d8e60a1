/*
 * A content view that sizes itself to a fixed proportion: its measured height is its available
 * width times AspectRatio. The default ratio is 0.5, so the content gets half as much height as
 * width.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class AspectRatioContainer : ContentView
    {
        /// <summary>
        /// Only the width constraint is used and heightConstraint is ignored; with width 300 and
        /// ratio 0.5 the request is 300 by 150.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(widthConstraint, widthConstraint * AspectRatio));

        public double AspectRatio
        {
            get => (double)GetValue(AspectRatioProperty);
            set
            {
                // Returns early on an equal value, so SetValue and the extra change notification
                // run only on a real change.
                if (AspectRatio == value)
                {
                    return;
                }

                SetValue(AspectRatioProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every value passes validation, binding is two-way by default, and both the declared
        /// default and the default-value creator give 0.5.
        /// </summary>
        public static readonly BindableProperty AspectRatioProperty =
            BindableProperty.Create("AspectRatio",
                typeof(double),
                typeof(AspectRatioContainer),
                0.5,
                BindingMode.TwoWay,
                (bindable, value) => true,
                (bindable, oldValue, newValue) =>
                {
                    var container = (AspectRatioContainer)bindable;
                    if (newValue != null)
                    {
                        container.AspectRatio = (double)newValue;
                    }
                },
                (bindable, oldValue, newValue) => { },
                (bindable, value) => value,
                bindable => 0.5);
    }
}
