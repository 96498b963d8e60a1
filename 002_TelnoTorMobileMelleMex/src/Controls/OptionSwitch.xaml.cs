/*
 * A two-button selector laid out as a StackLayout, where the three-state IsToggled value (null,
 * true or false) decides which button looks selected. Clicking Option1Button stores false and
 * clicking Option2Button stores true, and then the Toggled event is raised. The IsToggledProperty
 * change callback repaints both buttons through SetState, and two-way binding by default sends the
 * value back to a bound source. When IsSameWidthButtons is set, Option2Button's size changes give
 * both buttons the same width.
 */
using System;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public partial class OptionSwitch : StackLayout
    {
        public double FontSize
        {
            get => (double) GetValue(FontSizeProperty);
            set
            {
                if (FontSize == value)
                    return;

                SetValue(FontSizeProperty, value);
                OnPropertyChanged();
            }
        }

        public string Option1
        {
            get => (string) GetValue(Option1Property);
            set
            {
                if (Option1 == value)
                    return;

                SetValue(Option1Property, value);
                OnPropertyChanged();
            }
        }

        public string Option2
        {
            get => (string) GetValue(Option2Property);
            set
            {
                if (Option2 == value)
                    return;

                SetValue(Option2Property, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unlike the other setters, this one has no equality guard. The repaint comes from the
        /// IsToggledProperty change callback, not from this setter.
        /// </summary>
        public bool? IsToggled
        {
            get => (bool?) GetValue(IsToggledProperty);
            set
            {
                SetValue(IsToggledProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsSameWidthButtons
        {
            get => (bool) GetValue(IsSameWidthButtonsProperty);
            set
            {
                if (IsSameWidthButtons == value)
                    return;

                SetValue(IsSameWidthButtonsProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// These colours are plain fields, not bindable properties, so setting them does not
        /// repaint the buttons. SetState reads them only when the toggle state is next applied.
        /// </summary>
        private Color toggledColor;
        private Color reversedToggledColor;

        public Color ToggledColor
        {
            get => toggledColor;
            set
            {
                if (toggledColor == value)
                    return;

                toggledColor = value;
                OnPropertyChanged();
            }
        }

        public Color ReversedToggledColor
        {
            get => reversedToggledColor;
            set
            {
                if (reversedToggledColor == value)
                    return;

                reversedToggledColor = value;
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(OptionSwitch), Dimensions.FontSizeL2);

        /// <summary>
        /// The default labels come from the app's text resources: Option1 stands for the false
        /// choice and Option2 for the true choice.
        /// </summary>
        public static readonly BindableProperty Option1Property = BindableProperty.Create("Option1", typeof(string), typeof(OptionSwitch), MelleMex.Resources.Texts.ButtonNoUppercase);

        public static readonly BindableProperty Option2Property = BindableProperty.Create("Option2", typeof(string), typeof(OptionSwitch), MelleMex.Resources.Texts.ButtonYesUppercase);

        /// <summary>
        /// The default is null, so at first neither option is selected. The change callback keeps
        /// the button colours in step with every new value, whether it comes from a click or from a
        /// binding.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create("IsToggled", typeof(bool?), typeof(OptionSwitch), default(bool?), propertyChanged: (s, oldValue, newValue) =>
        {
            if (s is OptionSwitch optionSwitch)
                optionSwitch.SetState((bool?) newValue);
        }, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsSameWidthButtonsProperty = BindableProperty.Create("IsSameWidthButtons", typeof(bool), typeof(OptionSwitch), true);

        public OptionSwitch()
        {
            InitializeComponent();

            Option2Button.Clicked += Clicked_Option2;
            Option2Button.SizeChanged += Option2Button_OnSizeChanged;

            Option1Button.Clicked += Clicked_Option1;

            // The change callback does not run for the default value, so the first state is
            // painted here. It uses whatever colours are set by the end of InitializeComponent.
            SetState(IsToggled);
        }

        /// <summary>
        /// Detaches the three handlers attached in the constructor.
        /// </summary>
        ~OptionSwitch()
        {
            Option2Button.Clicked -= Clicked_Option2;
            Option2Button.SizeChanged -= Option2Button_OnSizeChanged;

            Option1Button.Clicked -= Clicked_Option1;
        }

        /// <summary>
        /// The selected button is filled with ToggledColor and its text uses ReversedToggledColor,
        /// while the other button uses the reverse. For example, true fills Option2Button, and
        /// false fills Option1Button. Null gives both buttons the unselected look.
        /// </summary>
        private void SetState(bool? value)
        {
            if (value == null)
            {
                Option2Button.TextColor = ToggledColor;
                Option2Button.BackgroundColor = ReversedToggledColor;

                Option1Button.TextColor = ToggledColor;
                Option1Button.BackgroundColor = ReversedToggledColor;
            }
            else if (value == true)
            {
                Option2Button.TextColor = ReversedToggledColor;
                Option2Button.BackgroundColor = ToggledColor;

                Option1Button.TextColor = ToggledColor;
                Option1Button.BackgroundColor = ReversedToggledColor;
            }
            else
            {
                Option2Button.TextColor = ToggledColor;
                Option2Button.BackgroundColor = ReversedToggledColor;

                Option1Button.TextColor = ReversedToggledColor;
                Option1Button.BackgroundColor = ToggledColor;
            }
        }

        private void Clicked_Option1(Object sender, EventArgs e)
        {
            IsToggled = false;

            // Toggled is raised after IsToggled is stored, so handlers read the new value.
            Toggled?.Invoke(this, new EventArgs());
        }

        private void Clicked_Option2(Object sender, EventArgs e)
        {
            IsToggled = true;

            Toggled?.Invoke(this, new EventArgs());
        }

        public event EventHandler Toggled;

        /// <summary>
        /// Only Option2Button's size changes are handled. The Width &gt; 0 check skips the call
        /// made before the first layout.
        /// </summary>
        private void Option2Button_OnSizeChanged(Object sender, EventArgs e)
        {
            if (Option2Button.Width > 0 && IsSameWidthButtons)
            {
                // Text length stands in for the wider button. For example, if Option2 has 5
                // characters and Option1 has 3, both buttons take Option2Button's width. A tie, or
                // null Option2 text, makes the comparison false, so Option1Button's width is used.
                var longerWidth = Option2Button.Text?.Length > Option1Button.Text.Length
                    ? Option2Button.Width
                    : Option1Button.Width;
                Option1Button.WidthRequest = longerWidth;
                Option2Button.WidthRequest = longerWidth;
            }
        }
    }
}
