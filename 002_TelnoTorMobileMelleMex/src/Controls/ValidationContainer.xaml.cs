/*
 * A Grid that places caller-supplied content alongside its own error views (errorFlag,
 * bottomSeparator, errorSeparator, errorLabel). It exposes four two-way bindable properties whose
 * setters return early when the value is unchanged. When the control is attached to a parent, it
 * moves every other child into row 1, turns off underlining on IUnderlined children, and brings
 * the separators and flag to the front.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationContainer : Grid
    {
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(ValidationContainer), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty IsErrorVisibleProperty = BindableProperty.Create(nameof(IsErrorVisible), typeof(bool), typeof(ValidationContainer), default(bool), BindingMode.TwoWay);
        /// <summary>
        /// IsOverline is the only property that defaults to true; the others start false or null.
        /// </summary>
        public static readonly BindableProperty IsOverlineProperty = BindableProperty.Create(nameof(IsOverline), typeof(bool), typeof(ValidationContainer), true, BindingMode.TwoWay);
        public static readonly BindableProperty IsUnderlinedProperty = BindableProperty.Create(nameof(IsUnderlined), typeof(bool), typeof(ValidationContainer), default(bool), BindingMode.TwoWay);

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set
            {
                // The comparison is ordinal, so "abc" to "ABC" counts as a change, while null to
                // null does not.
                if (string.Equals(ErrorText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(ErrorTextProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsErrorVisible
        {
            get => (bool)GetValue(IsErrorVisibleProperty);
            set
            {
                if (IsErrorVisible == value)
                {
                    return;
                }

                SetValue(IsErrorVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsOverline
        {
            get => (bool)GetValue(IsOverlineProperty);
            set
            {
                if (IsOverline == value)
                {
                    return;
                }

                SetValue(IsOverlineProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsUnderlined
        {
            get => (bool)GetValue(IsUnderlinedProperty);
            set
            {
                if (IsUnderlined == value)
                {
                    return;
                }

                SetValue(IsUnderlinedProperty, value);
                OnPropertyChanged();
            }
        }

        public ValidationContainer()
        {
            InitializeComponent();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            // These four views keep the rows they already have; every other child is treated as
            // content.
            var excludedViews = new View[] { errorFlag, bottomSeparator, errorSeparator, errorLabel };
            foreach (var child in Children)
            {
                if (!excludedViews.Contains(child))
                {
                    // For example, an Entry declared inside the container moves to row 1, whatever
                    // row it was given.
                    Grid.SetRow(child, 1);
                }

                // This check also covers the four error views, and it disables underlining
                // whatever the container's own IsUnderlined value is.
                if (child is IUnderlined topLineChildren)
                {
                    topLineChildren.IsUnderlined = false;
                }
            }

            // Each RaiseChild moves a view to the top of the drawing order, so errorFlag, raised
            // last, draws above both separators and the content.
            RaiseChild(errorSeparator);
            RaiseChild(bottomSeparator);
            RaiseChild(errorFlag);
        }
    }
}
