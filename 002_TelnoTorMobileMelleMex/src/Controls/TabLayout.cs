/*
 * Builds a row of equal-width tabs in a Grid. Each tab is a vertical stack of a header (title plus
 * a hidden badge image) above a thin underline. The three private lists are parallel and indexed
 * by tab position, and AddTab appends to all of them together. UpdateTabs reads them to colour the
 * selected tab's title and underline with SelectedColor and the rest with the unselected colours.
 * A tap, or a bound change to SelectedTab, runs the SelectedTab property handler, which recolours
 * the tabs and raises TabSelected with the new index. ShowBadgeCommand is created in the
 * constructor and pushed out to the binding source, so a view model can toggle a tab's badge.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Row of tabs, each a title over an underline; the selected tab shows both in SelectedColor.
    /// A tap selects a tab and raises TabSelected. ShowBadgeCommand, handed out to the binding
    /// source, shows or hides a tab's badge: its parameter is (tab index, visible).
    /// </summary>
    internal class TabLayout : Grid
    {
        private const string BadgeImage = "redDotMarker";
        /// <summary>
        /// Height of each tab's underline, in device-independent units.
        /// </summary>
        private const double UnderlineHeight = 2;

        public static readonly BindableProperty SelectedTabProperty =
            BindableProperty.Create(nameof(SelectedTab), typeof(int), typeof(TabLayout), 0, BindingMode.TwoWay,
                propertyChanged: OnSelectedTabPropertyChanged);

        public static readonly BindableProperty SelectedColorProperty =
            BindableProperty.Create(nameof(SelectedColor), typeof(Color), typeof(TabLayout), Color.Default, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((TabLayout)bindable).UpdateTabs());

        public static readonly BindableProperty UnselectedTextColorProperty =
            BindableProperty.Create(nameof(UnselectedTextColor), typeof(Color), typeof(TabLayout), Color.Default, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((TabLayout)bindable).UpdateTabs());

        public static readonly BindableProperty UnselectedUnderlineColorProperty =
            BindableProperty.Create(nameof(UnselectedUnderlineColor), typeof(Color), typeof(TabLayout), Color.Default, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((TabLayout)bindable).UpdateTabs());

        /// <summary>
        /// OneWayToSource: the command built in the constructor flows out to the bound property,
        /// and nothing flows back in.
        /// </summary>
        public static readonly BindableProperty ShowBadgeCommandProperty =
            BindableProperty.Create(nameof(ShowBadgeCommand), typeof(ICommand), typeof(TabLayout), null, BindingMode.OneWayToSource);

        /// <summary>
        /// The _titles, _underlines and _badges lists share the same index per tab, so each must
        /// stay the same length and order as the grid's columns.
        /// </summary>
        private readonly List<Label> _titles = new List<Label>();
        private readonly List<BoxView> _underlines = new List<BoxView>();
        private readonly List<Image> _badges = new List<Image>();

        public event EventHandler<TabSelectedArgs> TabSelected;

        public int SelectedTab
        {
            get => (int)GetValue(SelectedTabProperty);
            set
            {
                // Re-selecting the current tab returns early, so tapping an already-selected tab
                // raises no TabSelected.
                if (SelectedTab == value) return;
                SetValue(SelectedTabProperty, value);
                OnPropertyChanged(nameof(SelectedTab));
            }
        }

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set
            {
                if (SelectedColor == value) return;
                SetValue(SelectedColorProperty, value);
                OnPropertyChanged(nameof(SelectedColor));
            }
        }

        public Color UnselectedTextColor
        {
            get => (Color)GetValue(UnselectedTextColorProperty);
            set
            {
                if (UnselectedTextColor == value) return;
                SetValue(UnselectedTextColorProperty, value);
                OnPropertyChanged(nameof(UnselectedTextColor));
            }
        }

        public Color UnselectedUnderlineColor
        {
            get => (Color)GetValue(UnselectedUnderlineColorProperty);
            set
            {
                if (UnselectedUnderlineColor == value) return;
                SetValue(UnselectedUnderlineColorProperty, value);
                OnPropertyChanged(nameof(UnselectedUnderlineColor));
            }
        }

        public ICommand ShowBadgeCommand
        {
            get => (ICommand)GetValue(ShowBadgeCommandProperty);
            set
            {
                if (Equals(ShowBadgeCommand, value)) return;
                SetValue(ShowBadgeCommandProperty, value);
                OnPropertyChanged(nameof(ShowBadgeCommand));
            }
        }

        public TabLayout(string[] tabs, int selectedTab)
        {
            ColumnSpacing = 0;
            RowSpacing = 0;

            // A null tabs array would throw on Length. An empty array builds no columns, so the
            // layout is empty.
            for (var index = 0; index < tabs.Length; index++)
            {
                AddTab(tabs[index], index);
            }

            // When selectedTab is 0, the default, the setter returns early and the change handler
            // never runs. That is why UpdateTabs is called explicitly below. For any other index,
            // the handler runs while TabSelected has no subscribers yet.
            SelectedTab = selectedTab;
            // The command's parameter must be a (tab, visible) tuple, for example (2, true) shows
            // the third tab's badge.
            ShowBadgeCommand = new Command<(int Tab, bool IsVisible)>(badge => ShowBadge(badge.Tab, badge.IsVisible));
            // Without this call, the initial colouring would be missing whenever selectedTab
            // equals the default of 0.
            UpdateTabs();
        }

        private void AddTab(string title, int index)
        {
            // Star width gives every tab the same share of the row. With 3 tabs, each gets a
            // third.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var titleLabel = new Label
            {
                Text = title,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(0, 10)
            };
            // The badge starts hidden and sits at the top of the header beside the title; only
            // ShowBadge changes its visibility.
            var badge = new Image
            {
                Source = BadgeImage,
                IsVisible = false,
                VerticalOptions = LayoutOptions.Start
            };
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { titleLabel, badge }
            };
            var underline = new BoxView
            {
                HeightRequest = UnderlineHeight,
                VerticalOptions = LayoutOptions.End
            };
            var tab = new StackLayout
            {
                Spacing = 0,
                Children = { header, underline }
            };

            var tap = new TapGestureRecognizer();
            // index is a parameter of this call, so each tab's handler keeps its own value.
            // Assigning SelectedTab goes through the change handler, which recolours the tabs and
            // raises TabSelected.
            tap.Tapped += (sender, e) => SelectedTab = index;
            tab.GestureRecognizers.Add(tap);

            // The tab's column equals its index in the lists, which is what lets UpdateTabs and
            // ShowBadge address it by number.
            Grid.SetColumn(tab, index);
            Children.Add(tab);

            _titles.Add(titleLabel);
            _underlines.Add(underline);
            _badges.Add(badge);
        }

        private void ShowBadge(int tab, bool isVisible)
        {
            // An out-of-range index, such as -1 or one equal to the tab count, is ignored without
            // error.
            if (tab >= 0 && tab < _badges.Count)
            {
                // The change is posted to the main thread, so the command can be executed from any
                // thread. The badge updates later, not before Execute returns.
                Device.BeginInvokeOnMainThread(() => _badges[tab].IsVisible = isVisible);
            }
        }

        private void UpdateTabs()
        {
            // Example: with 3 tabs and SelectedTab 1, tab 1 gets SelectedColor for title and
            // underline, while tabs 0 and 2 get the unselected colours. An out-of-range
            // SelectedTab leaves no tab highlighted.
            for (var index = 0; index < _titles.Count; index++)
            {
                var isSelected = index == SelectedTab;
                _titles[index].TextColor = isSelected ? SelectedColor : UnselectedTextColor;
                _underlines[index].Color = isSelected ? SelectedColor : UnselectedUnderlineColor;
            }
        }

        private static void OnSelectedTabPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabLayout = (TabLayout)bindable;
            tabLayout.UpdateTabs();
            // This also fires when SelectedTab is changed through its two-way binding, not only on
            // a tap.
            tabLayout.TabSelected?.Invoke(tabLayout, new TabSelectedArgs((int)newValue));
        }
    }
}
