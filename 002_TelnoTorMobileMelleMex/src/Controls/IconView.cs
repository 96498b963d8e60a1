/*
 * Declares a view that holds only data, a foreground color and a source string, as two-way
 * bindable properties, with no drawing logic of its own. Each setter compares the new value with
 * the current one and returns early when they match, so setting an equal value stores nothing and
 * raises no change notice.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class IconView : View
    {
        public static readonly BindableProperty ForegroundProperty
            = BindableProperty.Create(nameof(Foreground), typeof(Color), typeof(IconView), default(Color), BindingMode.TwoWay);

        public static readonly BindableProperty SourceProperty
            = BindableProperty.Create(nameof(Source), typeof(string), typeof(IconView), null, BindingMode.TwoWay);

        public Color Foreground
        {
            get => (Color)GetValue(ForegroundProperty);
            set
            {
                if (Foreground == value)
                {
                    return;
                }

                SetValue(ForegroundProperty, value);
                OnPropertyChanged();
            }
        }

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set
            {
                // Ordinal comparison is case-sensitive, so a source differing only in letter case
                // counts as a new value. Two nulls compare equal, so they return early.
                if (string.Equals(Source, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(SourceProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
