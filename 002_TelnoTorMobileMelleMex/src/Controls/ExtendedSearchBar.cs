/*
 * SearchBar with two extra bindable properties, InnerBackgroundColor (default Color.Default) and
 * ClearTextCommand, that also implements ITextInput by routing that interface's text, background
 * color and events to the SearchBar's own members.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
  public class ExtendedSearchBar : SearchBar, ITextInput
  {
    public static readonly BindableProperty InnerBackgroundColorProperty =
      BindableProperty.Create(
        nameof(InnerBackgroundColor),
        typeof(Color),
        typeof(ExtendedSearchBar),
        Color.Default,
        BindingMode.OneWay);

    public static readonly BindableProperty ClearTextCommandProperty =
      BindableProperty.Create(nameof(ClearTextCommand),
        typeof(ICommand),
      typeof(ExtendedSearchBar),
      default(ICommand),
      BindingMode.OneWay);

    public Color InnerBackgroundColor
    {
      get => (Color)GetValue(InnerBackgroundColorProperty);
      set
      {
        // Equal values return early, so no property-changed notification is raised for them.
        if (InnerBackgroundColor == value) return;

        SetValue(InnerBackgroundColorProperty, value);
        OnPropertyChanged(nameof(InnerBackgroundColor));
      }
    }

    public ICommand ClearTextCommand
    {
      get => (ICommand)GetValue(ClearTextCommandProperty);
      set
      {
        if (Equals(ClearTextCommand, value)) return;

        SetValue(ClearTextCommandProperty, value);
        OnPropertyChanged(nameof(ClearTextCommand));
      }
    }

    public ExtendedSearchBar()
    {
    }

    /// <summary>
    /// Explicit implementations are reachable only through ITextInput; each getter, setter, add and
    /// remove forwards to the base member, so code using the interface reads and edits the same
    /// state as the SearchBar.
    /// </summary>
    string ITextInput.Text
    {
      get { return base.Text; }
      set { base.Text = value; }
    }

    Color ITextInput.BackgroundColor
    {
      get { return base.BackgroundColor; }
      set { base.BackgroundColor = value; }
    }

    /// <summary>
    /// Handlers added through the interface are attached to the base events, so they fire on the
    /// same text changes.
    /// </summary>
    event System.EventHandler<TextChangedEventArgs> ITextInput.TextChanged
    {
      add { base.TextChanged += value; }
      remove { base.TextChanged -= value; }
    }

    event System.EventHandler<FocusEventArgs> ITextInput.Focused
    {
      add { base.Focused += value; }
      remove { base.Focused -= value; }
    }

    event System.EventHandler<FocusEventArgs> ITextInput.Unfocused
    {
      add { base.Unfocused += value; }
      remove { base.Unfocused -= value; }
    }
  }
}
