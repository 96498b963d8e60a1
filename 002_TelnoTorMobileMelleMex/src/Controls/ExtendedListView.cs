/*
 * Adds a bindable ItemTappedCommand to ListView: the constructor hooks the ItemTapped event to
 * OnItemTapped, which runs the command with the tapped item and then clears the selection.
 */
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
  public class ExtendedListView : ListView
  {
    #region Bindable Properties

    public static BindableProperty ItemTappedCommandProperty =
      BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(ExtendedListView),
        default(ICommand),
        BindingMode.OneWay);

    #endregion

    public ICommand ItemTappedCommand
    {
      get => (ICommand)GetValue(ItemTappedCommandProperty);
      set
      {
        if (Equals(ItemTappedCommand, value)) return;

        SetValue(ItemTappedCommandProperty, value);
        OnPropertyChanged(nameof(ItemTappedCommand));
      }
    }

    public ExtendedListView()
    {
      ItemTapped += OnItemTapped;
    }

    /// <summary>
    /// The finalizer detaches the ItemTapped handler.
    /// </summary>
    ~ExtendedListView() => ItemTapped -= OnItemTapped;

    /// <summary>
    /// Virtual so subclasses can route taps differently; a null item returns before the selection
    /// is cleared.
    /// </summary>
    protected virtual void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
      if (e.Item == null) return;

      if (ItemTappedCommand != null && ItemTappedCommand.CanExecute(e.Item))
      {
        ItemTappedCommand.Execute(e.Item);
      }

      SelectedItem = null;
    }
  }
}
