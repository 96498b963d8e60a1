/*
 * Combines a titled search field, a caption and a list of tappable suggestions into one control,
 * whose parts all bind to this control's own properties. Text flows both ways: the entry writes it
 * here and the TwoWay property passes it on, so the bound source can refresh Suggestions, which
 * rebuilds the list. A tap goes through OnSuggestionTapped, which first stores the item in
 * SelectedItem and then runs SelectedCommand with it. The search button is separate and hands the
 * current Text to SearchCommand.
 */
using System;
using System.Collections;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Titled text field with a list of suggestions under it: typing changes Text (the binding
    /// source filters Suggestions), a tap on a suggestion makes it the SelectedItem and runs
    /// SelectedCommand with it. The optional search button runs SearchCommand with the text.
    /// </summary>
    public class AutoCompleteView : StackLayout
    {
        public static readonly BindableProperty TitleTextProperty =
            BindableProperty.Create(nameof(TitleText), typeof(string), typeof(AutoCompleteView), null, BindingMode.OneWay);

        // Empty, not null, by default: the search button asks SearchCommand whether it can run with
        // the text as soon as the command is bound, before any text is.
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(AutoCompleteView), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(AutoCompleteView), null, BindingMode.OneWay);

        public static readonly BindableProperty SuggestionsProperty =
            BindableProperty.Create(nameof(Suggestions), typeof(IEnumerable), typeof(AutoCompleteView), null, BindingMode.OneWay);

        public static readonly BindableProperty SuggestionsTitleProperty =
            BindableProperty.Create(nameof(SuggestionsTitle), typeof(string), typeof(AutoCompleteView), null, BindingMode.OneWay);

        /// <summary>
        /// TwoWay, so a tapped suggestion is written back to the bound source.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(AutoCompleteView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectedCommandProperty =
            BindableProperty.Create(nameof(SelectedCommand), typeof(ICommand), typeof(AutoCompleteView), null, BindingMode.OneWay);

        public static readonly BindableProperty SearchCommandProperty =
            BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(AutoCompleteView), null, BindingMode.OneWay);

        /// <summary>
        /// Defaults to true; the visibility of the entry's button follows it.
        /// </summary>
        public static readonly BindableProperty ShowSearchButtonProperty =
            BindableProperty.Create(nameof(ShowSearchButton), typeof(bool), typeof(AutoCompleteView), true, BindingMode.OneWay);

        public string TitleText
        {
            get => (string)GetValue(TitleTextProperty);
            set
            {
                if (string.Equals(TitleText, value, StringComparison.Ordinal)) return;
                SetValue(TitleTextProperty, value);
                OnPropertyChanged(nameof(TitleText));
            }
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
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

        public IEnumerable Suggestions
        {
            get => (IEnumerable)GetValue(SuggestionsProperty);
            set
            {
                if (Equals(Suggestions, value)) return;
                SetValue(SuggestionsProperty, value);
                OnPropertyChanged(nameof(Suggestions));
            }
        }

        public string SuggestionsTitle
        {
            get => (string)GetValue(SuggestionsTitleProperty);
            set
            {
                if (string.Equals(SuggestionsTitle, value, StringComparison.Ordinal)) return;
                SetValue(SuggestionsTitleProperty, value);
                OnPropertyChanged(nameof(SuggestionsTitle));
            }
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set
            {
                if (Equals(SelectedItem, value)) return;
                SetValue(SelectedItemProperty, value);
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public ICommand SelectedCommand
        {
            get => (ICommand)GetValue(SelectedCommandProperty);
            set
            {
                if (Equals(SelectedCommand, value)) return;
                SetValue(SelectedCommandProperty, value);
                OnPropertyChanged(nameof(SelectedCommand));
            }
        }

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set
            {
                if (Equals(SearchCommand, value)) return;
                SetValue(SearchCommandProperty, value);
                OnPropertyChanged(nameof(SearchCommand));
            }
        }

        public bool ShowSearchButton
        {
            get => (bool)GetValue(ShowSearchButtonProperty);
            set
            {
                if (ShowSearchButton == value) return;
                SetValue(ShowSearchButtonProperty, value);
                OnPropertyChanged(nameof(ShowSearchButton));
            }
        }

        public AutoCompleteView()
        {
            // No gap between the field, the caption and the suggestions; the suggestion labels
            // carry their own padding.
            Spacing = 0;

            // BindingContext is this control, so the bindings below read its own properties rather
            // than the page's view model.
            var entry = new FixedTitleEntryButton { BindingContext = this, ButtonText = Texts.PlaceholderSearch };
            entry.SetBinding(FixedTitle.TitleProperty, nameof(TitleText));
            // TwoWay: typing in the entry sets Text here, and the TwoWay Text property passes it
            // on to the bound source.
            entry.SetBinding(FixedTitleEntryButton.TextProperty, nameof(Text), BindingMode.TwoWay);
            entry.SetBinding(FixedTitleEntryButton.IsButtonVisibleProperty, nameof(ShowSearchButton));
            entry.SetBinding(FixedTitleEntryButton.CommandProperty, nameof(SearchCommand));
            // The search command receives the text as it stands when the button is pressed.
            entry.SetBinding(FixedTitleEntryButton.CommandParameterProperty, nameof(Text));
            // The inner Entry gets an explicit source, so its placeholder comes from this control
            // whatever that Entry's own binding context is.
            entry.Control.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));

            var suggestionsTitle = new CaptionLabel { BindingContext = this };
            suggestionsTitle.SetBinding(Label.TextProperty, nameof(SuggestionsTitle));
            suggestionsTitle.SetBinding(IsVisibleProperty, new Binding(nameof(Suggestions), converter: new Converters.ListToEmptyStateVisibleConverter(), converterParameter: "reverse"));

            var suggestions = new StackLayout { BindingContext = this };
            // BindableLayout creates one child for each item of Suggestions through
            // CreateSuggestionView and rebuilds the children when the source changes.
            suggestions.SetBinding(BindableLayout.ItemsSourceProperty, nameof(Suggestions));
            BindableLayout.SetItemTemplate(suggestions, new DataTemplate(CreateSuggestionView));

            Children.Add(entry);
            Children.Add(suggestionsTitle);
            Children.Add(suggestions);
        }

        private View CreateSuggestionView()
        {
            var label = new Label { Padding = Styles.Dimensions.ListViewCellPadding };
            // The "." path shows the item itself as the label's text.
            label.SetBinding(Label.TextProperty, ".");

            var tap = new TapGestureRecognizer();
            // The item is read from the label's binding context at the moment of the tap;
            // BindableLayout sets that context to the item, so each label reports its own
            // suggestion.
            tap.Tapped += (sender, e) => OnSuggestionTapped(label.BindingContext);
            label.GestureRecognizers.Add(tap);

            return label;
        }

        private void OnSuggestionTapped(object item)
        {
            // SelectedItem is set before the command runs, so the command's owner already sees the
            // new selection; tapping the current item again leaves SelectedItem unchanged but
            // still runs the command.
            SelectedItem = item;

            // A null command yields null here, which is not true, so nothing runs; the command
            // also stays quiet when CanExecute refuses the item.
            if (SelectedCommand?.CanExecute(item) == true)
            {
                SelectedCommand.Execute(item);
            }
        }
    }
}
