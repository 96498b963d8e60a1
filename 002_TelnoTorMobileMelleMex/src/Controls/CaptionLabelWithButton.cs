/*
 * Lays out a caption and an image button side by side, both bound to this control's own Text,
 * Image, Command and IsButtonVisible. The caption fills the width and pushes the button to the
 * end; hiding the button leaves the caption alone in the row.
 */
using System;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Section caption with a side button (for example a chevron that opens more information).
    /// The caption keeps the caption label's own look.
    /// </summary>
    public class CaptionLabelWithButton : StackLayout
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CaptionLabelWithButton), null, BindingMode.OneWay);

        /// <summary>
        /// A file image, handed to the button as its ImageSource.
        /// </summary>
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(FileImageSource), typeof(CaptionLabelWithButton), null, BindingMode.OneWay);

        /// <summary>
        /// Run by the button with no command parameter.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CaptionLabelWithButton), null, BindingMode.OneWay);

        /// <summary>
        /// Defaults to true, so the button shows unless this is turned off.
        /// </summary>
        public static readonly BindableProperty IsButtonVisibleProperty =
            BindableProperty.Create(nameof(IsButtonVisible), typeof(bool), typeof(CaptionLabelWithButton), true, BindingMode.OneWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal)) return;
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public FileImageSource Image
        {
            get => (FileImageSource)GetValue(ImageProperty);
            set
            {
                if (Equals(Image, value)) return;
                SetValue(ImageProperty, value);
                OnPropertyChanged(nameof(Image));
            }
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value)) return;
                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }

        public bool IsButtonVisible
        {
            get => (bool)GetValue(IsButtonVisibleProperty);
            set
            {
                if (IsButtonVisible == value) return;
                SetValue(IsButtonVisibleProperty, value);
                OnPropertyChanged(nameof(IsButtonVisible));
            }
        }

        public CaptionLabelWithButton()
        {
            Orientation = StackOrientation.Horizontal;

            // BindingContext is this control, so the caption reads this control's properties while
            // the control's own binding context stays free for the page.
            var caption = new CaptionLabel
            {
                BindingContext = this,
                Margin = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            caption.SetBinding(Label.TextProperty, nameof(Text));

            // The button also binds to this control, takes the fixed button style and keeps to the
            // end of the row.
            var button = new ExtendedButton
            {
                BindingContext = this,
                Style = AppStyles.GetStyle(StyleKeys.FixedButtonStyle),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            button.SetBinding(Button.ImageSourceProperty, nameof(Image));
            // With no CommandParameter binding, the command's CanExecute and Execute receive null.
            button.SetBinding(Button.CommandProperty, nameof(Command));
            button.SetBinding(IsVisibleProperty, nameof(IsButtonVisible));

            // Order matters in the horizontal stack: the caption comes first and the button sits
            // to its right.
            Children.Add(caption);
            Children.Add(button);
        }
    }
}
