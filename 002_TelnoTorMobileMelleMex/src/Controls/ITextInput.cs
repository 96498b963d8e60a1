using System;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Text controls (entries, editors, search bars) as the input behaviours drive them: text,
    /// background, parent and the text and focus events.
    /// </summary>
    public interface ITextInput
    {
        string Text { get; set; }

        Color BackgroundColor { get; set; }

        Element Parent { get; }

        event EventHandler<TextChangedEventArgs> TextChanged;

        event EventHandler<FocusEventArgs> Focused;

        event EventHandler<FocusEventArgs> Unfocused;
    }
}
