/*
 * Keeps a decimal text input showing two decimal places. While the input has focus, the
 * text-change handler is detached so the user can type freely. On losing focus, the text is
 * reformatted once and the handler is reattached, so text set from code while unfocused is
 * reformatted at once.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Behaviors
{
    internal abstract class DecimalTextFormatBehaviorBase<TInput> : Behavior<TInput> where TInput : BindableObject, ITextInput
    {
        protected virtual string Format(decimal number)
        {
            // For example, 2 becomes "2.00" and 3.5 becomes "3.50".
            return string.Format("{0:0.00}", number);
        }

        protected virtual string Format(string text)
        {
            if (!decimal.TryParse(text, out var number))
            {
                // Text that does not parse, including an empty one, is replaced by zero shown with
                // two decimals.
                return Format(0.0M);
            }

            return Format(number);
        }

        protected override void OnAttachedTo(TInput bindable)
        {
            bindable.TextChanged += Bindable_TextChanged;
            bindable.Focused += Bindable_Focused;
            bindable.Unfocused += Bindable_Unfocused;
        }

        private void Bindable_Focused(object sender, FocusEventArgs e)
        {
            ((TInput) sender).TextChanged -= Bindable_TextChanged;
        }

        private void Bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Not great, but avoids using the different control types
            var formattedSender = sender as ITextInput;
            // If the sender's parent is itself a text input, the parent is written to instead of
            // the sender.
            var input = formattedSender?.Parent as ITextInput ?? formattedSender;

            if (input == null) return;
            var text = Format(e.NewTextValue);
            input.Text = text;
        }

        private void Bindable_Unfocused(object sender, FocusEventArgs e)
        {
            if (!(sender is ITextInput input)) return;
            input.Text = Format(input.Text);
            // The handler is reattached only after the assignment above, so that assignment does
            // not trigger a second format.
            input.TextChanged += Bindable_TextChanged;
        }

        protected override void OnDetachingFrom(TInput bindable)
        {
            bindable.TextChanged -= Bindable_TextChanged;
            bindable.Focused -= Bindable_Focused;
            bindable.Unfocused -= Bindable_Unfocused;
        }
    }
}
