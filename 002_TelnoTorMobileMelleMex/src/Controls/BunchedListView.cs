/*
 * Shows a list in bunches: whenever ItemsSource is replaced, up to two placeholder rows are
 * appended to the list itself, one to load the next bunch and one to load all bunches. Tapping a
 * placeholder runs the matching command with the updated bunch count, and tapping any other row
 * goes to ItemTappedCommand as in the base list. LoadedBunches and LoadAllBunches keep state
 * between taps and decide what the next ItemsSource assignment gets appended.
 */
using System;
using System.Collections;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
  public class BunchedListView : ExtendedListView
  {
    #region Private Nested Classes

    /// <summary>
    /// Placeholder row whose Name is one of the titles; taps on it are told apart from data rows by
    /// this type, and from each other by comparing Name with the current titles.
    /// </summary>
    protected class BunchedListViewLoadItem
    {
      #region "Constructors"

      public BunchedListViewLoadItem(string name) => Name = name;

      #endregion

      #region Properties

      public string Name { get; set; }

      #endregion

      #region Methods

      public override string ToString() => Name;

      #endregion

      #region Conversion Operators

      /// <summary>
      /// Lets the row be used where a string is expected, yielding its Name.
      /// </summary>
      public static implicit operator string(BunchedListViewLoadItem item) => item.Name;

      #endregion
    }

    #endregion

    #region Bindable Properties

    /// <summary>
    /// Total bunch count; with the default 0 no placeholder rows are added, since LoadedBunches
    /// starts at 1.
    /// </summary>
    public static BindableProperty NumberOfBunchesProperty = BindableProperty.Create(
      nameof(NumberOfBunches),
      typeof(int),
      typeof(BunchedListView),
      default(int),
      BindingMode.OneWay);

    public static BindableProperty LoadNextBunchItemTappedCommandProperty = BindableProperty.Create(
      nameof(LoadNextBunchItemTappedCommand),
      typeof(ICommand),
      typeof(BunchedListView),
      default(ICommand),
      BindingMode.OneWay);

    public static BindableProperty LoadAllBunchesItemTappedCommandProperty = BindableProperty.Create(
      nameof(LoadAllBunchesItemTappedCommand),
      typeof(ICommand),
      typeof(BunchedListView),
      default(ICommand),
      BindingMode.OneWay);

    #endregion

    #region Fields

    private string _loadNextBunchTitle;

    private string _loadAllBunchesTitle;

    #endregion

    #region Properties

    public string LoadNextBunchTitle
    {
      get => _loadNextBunchTitle;
      set
      {
        // Ordinal comparison; an equal title returns early without a change notification.
        if (String.Equals(_loadNextBunchTitle, value, StringComparison.Ordinal)) return;

        _loadNextBunchTitle = value;
        OnPropertyChanged(nameof(LoadNextBunchTitle));
      }
    }

    public string LoadAllBunchesTitle
    {
      get => _loadAllBunchesTitle;
      set
      {
        if (String.Equals(_loadAllBunchesTitle, value, StringComparison.Ordinal)) return;

        _loadAllBunchesTitle = value;
        OnPropertyChanged(nameof(LoadAllBunchesTitle));
      }
    }

    public ICommand LoadNextBunchItemTappedCommand
    {
      get => (ICommand)GetValue(LoadNextBunchItemTappedCommandProperty);
      set
      {
        if (Equals(LoadNextBunchItemTappedCommand, value)) return;

        SetValue(LoadNextBunchItemTappedCommandProperty, value);
        OnPropertyChanged(nameof(LoadNextBunchItemTappedCommand));
      }
    }

    public ICommand LoadAllBunchesItemTappedCommand
    {
      get => (ICommand)GetValue(LoadAllBunchesItemTappedCommandProperty);
      set
      {
        if (Equals(LoadAllBunchesItemTappedCommand, value)) return;

        SetValue(LoadAllBunchesItemTappedCommandProperty, value);
        OnPropertyChanged(nameof(LoadAllBunchesItemTappedCommand));
      }
    }

    public int NumberOfBunches
    {
      get => (int)GetValue(NumberOfBunchesProperty);
      set
      {
        if (NumberOfBunches == value) return;

        SetValue(NumberOfBunchesProperty, value);
        OnPropertyChanged(nameof(NumberOfBunches));
      }
    }

    /// <summary>
    /// Bunches shown so far; starts at 1 and rises by one on every placeholder tap.
    /// </summary>
    protected int LoadedBunches;

    /// <summary>
    /// Set once the load-all row is tapped; after that no placeholder rows are appended.
    /// </summary>
    protected bool LoadAllBunches;

    #endregion

    #region Constructors

    public BunchedListView()
    {
      // Titles come from the Texts resources and also serve as the keys that identify which
      // placeholder was tapped.
      LoadNextBunchTitle = Texts.BunchedListLoadMore;
      LoadAllBunchesTitle = Texts.BunchedListLoadAll;
      LoadedBunches = 1;
    }

    #endregion

    #region Protected Methods

    protected override void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
      if (e.Item != null)
      {
        if (e.Item is BunchedListViewLoadItem item)
        {
          // Incremented before the command runs, so the command gets the new count, e.g. 2 after
          // the first tap.
          LoadedBunches++;

          ICommand itemTappedCommand = null;

          if (item.Name == LoadNextBunchTitle)
          {
            itemTappedCommand = LoadNextBunchItemTappedCommand;
          }
          else if (item.Name == LoadAllBunchesTitle)
          {
            itemTappedCommand = LoadAllBunchesItemTappedCommand;

            LoadAllBunches = true;
          }

          // The command receives the updated LoadedBunches as its parameter.
          if (itemTappedCommand != null && itemTappedCommand.CanExecute(LoadedBunches))
          {
            itemTappedCommand.Execute(LoadedBunches);
          }
        }
        else if (ItemTappedCommand != null && ItemTappedCommand.CanExecute(e.Item))
        {
          ItemTappedCommand.Execute(e.Item);
        }
      }

      // Clears the selection after every tap, including taps with a null item, so no row stays
      // selected.
      SelectedItem = null;
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
      // Runs before the base notification, so listeners to ItemsSource see the list with
      // placeholders already appended.
      if (propertyName == "ItemsSource") { AddLoadItems(); }

      base.OnPropertyChanged(propertyName);
    }

    protected virtual void AddLoadItems()
    {
      // Only sources implementing IList can take extra rows; any other source is left unchanged.
      if (!(ItemsSource is IList itemsSource)) { return; }

      // Example with NumberOfBunches 3: at LoadedBunches 1 both rows are added, at 2 only
      // load-all, at 3 none.
      if (LoadAllBunches || LoadedBunches < 1 || LoadedBunches >= NumberOfBunches) { return; }

      // When exactly one bunch remains, the load-next row is skipped and only load-all is offered.
      if (LoadedBunches != NumberOfBunches - 1)
      {
        itemsSource.Add(new BunchedListViewLoadItem(LoadNextBunchTitle));
      }
      
      itemsSource.Add(new BunchedListViewLoadItem(LoadAllBunchesTitle));
    }

    #endregion
  }
}
