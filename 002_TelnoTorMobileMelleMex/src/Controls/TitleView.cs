/*
 * Abstract horizontal StackLayout that pairs a title label with a control of type TView. The
 * constructor builds the title through the virtual CreateTitleControl and adds it as the first
 * child. This class never adds Control to Children itself. Title, TitleControl and Control raise a
 * change notification only when the new value differs from the current one.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal abstract class TitleView<TView> : StackLayout
        where TView : View
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(TitleView<TView>), null,
                BindingMode.OneWay);

        private Label _titleControl;

        private TView _control;

        public string Title
        {
            get => (string) GetValue(TitleProperty);

            set
            {
                // Ordinal comparison means strings that differ only in case still count as a
                // change.
                if (string.Equals(Title, value, StringComparison.Ordinal))
                    return;

                SetValue(TitleProperty, value);
                // SetValue already notifies bindings, and this call raises a second
                // PropertyChanged named Title.
                OnPropertyChanged();
            }
        }

        protected Label TitleControl
        {
            get => _titleControl;
            set
            {
                if (Equals(_titleControl, value))
                    return;

                _titleControl = value;
                OnPropertyChanged();
            }
        }

        protected TView Control
        {
            get => _control;

            set
            {
                if (Equals(_control, value))
                    return;

                _control = value;
                OnPropertyChanged();
            }
        }

        protected TitleView()
        {
            // The call is virtual, so a subclass override runs before that subclass's constructor
            // body. The override must leave TitleControl non-null, because it is added to Children
            // below.
            CreateTitleControl();

            Orientation = StackOrientation.Horizontal;
            BackgroundColor = AppStyles.ColorSet.MainSecondaryColor;

            Children.Add(TitleControl);
        }

        protected virtual void CreateTitleControl()
        {
            // The binding context is this view, so the text follows Title. The width comes from
            // Dimensions.TitleWidth.
            TitleControl = new Title
            {
                BindingContext = this,
                WidthRequest = Dimensions.TitleWidth
            };

            TitleControl.SetBinding(Label.TextProperty, nameof(Title));
        }
    }
}
