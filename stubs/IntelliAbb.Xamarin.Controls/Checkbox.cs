// Stand-in for IntelliAbb.Xamarin.Controls (package IntelliAbb.Xamarin.Controls): a checkbox with a bindable
// checked state and the look properties the app's styles set. A tap toggles it.
using Xamarin.Forms;

namespace IntelliAbb.Xamarin.Controls
{
    public class Checkbox : View
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false, BindingMode.TwoWay);

        /// <summary>
        /// Unlike the library, which exposes these as properties and draws them, this stub only
        /// registers them, so nothing renders the outline, fill or shape.
        /// </summary>
        public static readonly BindableProperty OutlineColorProperty =
            BindableProperty.Create("OutlineColor", typeof(Color), typeof(Checkbox), Color.Default);

        public static readonly BindableProperty OutlineWidthProperty =
            BindableProperty.Create("OutlineWidth", typeof(float), typeof(Checkbox), 1f);

        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create("FillColor", typeof(Color), typeof(Checkbox), Color.Default);

        public static readonly BindableProperty ShapeProperty =
            BindableProperty.Create("Shape", typeof(Shape), typeof(Checkbox), Shape.Circle);

        public Checkbox()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsChecked = !IsChecked) });
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
