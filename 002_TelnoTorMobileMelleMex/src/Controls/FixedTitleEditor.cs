/*
 * Wraps a growing multi-line editor in the titled-control frame and mirrors its Text and
 * Placeholder onto the wrapper. CreateControl builds the inner editor with the wrapper as its
 * binding context, so the name-based bindings there resolve against this class's own properties.
 * The three ITextInput events are not stored here; adding or removing a handler goes straight to
 * the inner editor, so Control must exist before a behaviour subscribes.
 */
using System;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled multi-line text field; as an ITextInput it hands the inner editor's text and focus
    /// events to the input behaviours.
    /// </summary>
    public class FixedTitleEditor : FixedTitleControlBase<ExtendedEditor>, ITextInput
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(FixedTitleEditor), null, BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(FixedTitleEditor), null, BindingMode.OneWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Equal text returns early, so a repeated assignment raises no change
                // notification; bindings that call SetValue directly never pass through this
                // setter.
                if (string.Equals(Text, value, StringComparison.Ordinal)) return;
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set
            {
                if (string.Equals(Placeholder, value, StringComparison.Ordinal)) return;
                SetValue(PlaceholderProperty, value);
                OnPropertyChanged(nameof(Placeholder));
            }
        }

        protected override void CreateControl()
        {
            // AutoSize on text changes lets the editor grow in height as lines are added rather
            // than scrolling inside a fixed box.
            Control = new ExtendedEditor
            {
                BindingContext = this,
                AutoSize = EditorAutoSizeOption.TextChanges
            };
            Control.SetStyleWithClass(StyleKeys.FixedTitleEditorControlStyle);

            // Two-way, so typing in the editor writes back into Text and from there to whatever
            // Text is bound to.
            Control.SetBinding(Editor.TextProperty, nameof(Text), BindingMode.TwoWay);
            Control.SetBinding(Editor.PlaceholderProperty, nameof(Placeholder));
            // The inner editor's enabled state follows the wrapper's, so disabling the titled
            // control also blocks typing.
            Control.SetBinding(IsEnabledProperty, nameof(IsEnabled));
        }

        event EventHandler<TextChangedEventArgs> ITextInput.TextChanged
        {
            // The same delegate must be passed to remove, since it is detached from the inner
            // editor's event list.
            add => Control.TextChanged += value;
            remove => Control.TextChanged -= value;
        }

        event EventHandler<FocusEventArgs> ITextInput.Focused
        {
            add => Control.Focused += value;
            remove => Control.Focused -= value;
        }

        event EventHandler<FocusEventArgs> ITextInput.Unfocused
        {
            add => Control.Unfocused += value;
            remove => Control.Unfocused -= value;
        }
    }
}
