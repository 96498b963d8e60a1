namespace TelnoTor.Mobile.MelleMex.Controls
{
    using System;
    using TelnoTor.Mobile.MelleMex.Styles;
    using Xamarin.Forms;

    /// <summary>
    /// Defines the <see cref="CheckButton" />
    /// </summary>
    public partial class CheckButton
    {
        /// <summary>
        /// Defines the FontSizeProperty
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CheckButton), Dimensions.DefaultFontSize);

        /// <summary>
        /// Defines the Option1Property
        /// </summary>
        public static readonly BindableProperty Option1Property =
            BindableProperty.Create(nameof(Option1), typeof(string), typeof(CheckButton), "No");

        /// <summary>
        /// Defines the IsToggledProperty
        /// </summary>
        public static readonly BindableProperty IsToggledProperty =
            BindableProperty.Create(nameof(IsToggled), typeof(bool?), typeof(CheckButton), default(bool?), BindingMode.TwoWay,
                propertyChanged: (s, oldValue, newValue) =>
                {
                    // This runs through SetValue, so values that arrive by the two-way binding
                    // also repaint the button.
                    if (s is CheckButton controlSwitch)
                        controlSwitch.SetState((bool?)newValue);
                });

        /// <summary>
        /// Defines the IsSameWidthButtonsProperty
        /// </summary>
        public static readonly BindableProperty IsSameWidthButtonsProperty = BindableProperty.Create(
            nameof(IsSameWidthButtons),
            typeof(bool),
            typeof(CheckButton),
            true);

        /// <summary>
        /// Defines the _toggledColor
        /// </summary>
        private Color _toggledColor;

        /// <summary>
        /// Defines the _reversedToggledColor
        /// </summary>
        private Color _reversedToggledColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckButton"/> class.
        /// </summary>
        public CheckButton()
        {
            // Must run first: it creates Option1Button and applies the colour attributes on the
            // XAML root, which SetState reads.
            this.InitializeComponent();
            // The property default is null (unset), so a new button starts off instead.
            IsToggled = false;
            Option1Button.Clicked += this.Clicked_Option1;
            // Paints the starting state directly, whether or not the property callback already
            // did.
            this.SetState(IsToggled);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="CheckButton"/> class.
        /// </summary>
        ~CheckButton()
        {
            Option1Button.Clicked -= this.Clicked_Option1;
        }

        /// <summary>
        /// Defines the Toggled
        /// </summary>
        public event EventHandler Toggled;

        /// <summary>
        /// Gets or sets the FontSize
        /// </summary>
        public double FontSize
        {
            get => (double)this.GetValue(FontSizeProperty);
            set
            {
                if (this.FontSize == value) return;
                this.SetValue(FontSizeProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the Option1
        /// </summary>
        public string Option1
        {
            get => (string)this.GetValue(Option1Property);
            set
            {
                if (string.Equals(Option1, value, StringComparison.Ordinal)) return;
                this.SetValue(Option1Property, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the IsToggled
        /// </summary>
        public bool? IsToggled
        {
            get => (bool?)this.GetValue(IsToggledProperty);
            set
            {
                // There is no equality check, so OnPropertyChanged is raised even when the same
                // value is assigned.
                this.SetValue(IsToggledProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the IsSameWidthButtons
        /// </summary>
        public bool IsSameWidthButtons
        {
            get => (bool)this.GetValue(IsSameWidthButtonsProperty);
            set
            {
                if (this.IsSameWidthButtons == value) return;
                this.SetValue(IsSameWidthButtonsProperty, value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the ToggledColor
        /// </summary>
        public Color ToggledColor
        {
            // A plain field, not a bindable property: a new colour is not painted until SetState
            // runs again on the next change of IsToggled.
            get => _toggledColor;
            set
            {
                if (_toggledColor == value) return;
                _toggledColor = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the ReversedToggledColor
        /// </summary>
        public Color ReversedToggledColor
        {
            get => _reversedToggledColor;
            set
            {
                if (_reversedToggledColor == value) return;
                _reversedToggledColor = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// The SetState
        /// </summary>
        /// <param name="value">The value<see cref="bool?"/></param>
        private void SetState(bool? value)
        {
            // Unset is painted the same as on, with text in ToggledColor on a ReversedToggledColor
            // background.
            if (!value.HasValue)
            {
                Option1Button.TextColor = ToggledColor;
                Option1Button.BackgroundColor = ReversedToggledColor;
                return;
            }

            // Null was handled above, so the default branch covers only false, which swaps the two
            // colours.
            switch (value)
            {
                case true:
                    Option1Button.TextColor = ToggledColor;
                    Option1Button.BackgroundColor = ReversedToggledColor;
                    break;
                default:
                    Option1Button.TextColor = ReversedToggledColor;
                    Option1Button.BackgroundColor = ToggledColor;
                    break;
            }
        }

        /// <summary>
        /// The Clicked_Option1
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void Clicked_Option1(object sender, EventArgs e)
        {
            // With lifting, !null is null, so ?? turns an unset state on; true becomes false and
            // false becomes true. The assignment repaints through the property callback.
            IsToggled = !IsToggled ?? true;
            // Raised only on a tap, after IsToggled and the colours are updated; changes made
            // through the property do not raise it.
            Toggled?.Invoke(this, new EventArgs());
        }
    }
}
