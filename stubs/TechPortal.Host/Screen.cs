// Stand-in for the phone's screen: the pages that Android would draw are printed as text (the page's type
// and title, then its texts, entries and buttons in order), and the lines typed touch them. Each thing
// that can be touched gets a number: "3" taps number 3, "3 some text" types into it (an entry) or picks
// that item (a picker), "3 sign" draws a stroke on a signature pad; "tab Name" touches a tab of the tab
// bar; "back" is the back button and "show" prints the page again. As pages come to the top or leave it
// they get their appearing and disappearing, as the platform sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Services;
using TelnoTor.Mobile.MelleMex.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TechPortal.Host
{
    public class Screen
    {
        const int MaxRows = 50;
        static readonly Rectangle Bounds = new Rectangle(0, 0, 360, 640);
        static readonly PropertyInfo isPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        static readonly ConditionalWeakTable<ItemsView, ConditionalWeakTable<object, View>> itemViews = new ConditionalWeakTable<ItemsView, ConditionalWeakTable<object, View>>();
        static readonly BindablePropertyKey isFocusedKey = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);

        List<Page> shown = new List<Page>();
        Page printedPage;
        string printedText;
        string changedText;
        List<Action<string>> printedTargets = new List<Action<string>>();
        List<Action<string>> targets;
        TabbedPage tabs;
        StringBuilder text;
        string lastFault;
        Dictionary<int, BindableObject> longPresses, printedLongPresses = new Dictionary<int, BindableObject>();

        /// <summary>
        /// Looks at the screen now (the first page the app shows), then every half second from the
        /// main thread.
        /// </summary>
        public void Start(Looper looper)
        {
            Look();
            looper.StartTimer(TimeSpan.FromMilliseconds(500), Look);
        }

        bool Look()
        {
            try
            {
                Refresh(false);
            }
            catch (Exception ex)
            {
                // The same fault comes back at every look: it is printed once.
                if (ex.ToString() != lastFault)
                    Console.WriteLine($"[host] the screen could not be drawn: {ex}");
                lastFault = ex.ToString();
            }
            return true;
        }

        /// <summary>
        /// A line typed while no dialog waits for an answer.
        /// </summary>
        public void Touch(string line)
        {
            line = line.Trim();
            var space = line.IndexOf(' ');
            var first = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? null : line.Substring(space + 1);

            if (line == "back")
                Back();
            else if (line == "show")
                Refresh(true);
            else if (first == "tab" && tabs?.Children.FirstOrDefault(t => string.Equals(t.Title, rest, StringComparison.OrdinalIgnoreCase)) is Page tab)
                tabs.CurrentPage = tab;
            else if (rest == "long" && int.TryParse(first, out var pressed) && printedLongPresses.TryGetValue(pressed, out var held))
                Run(TouchEffect.GetLongPressCommand(held), TouchEffect.GetCommandParameter(held));
            else if (int.TryParse(first, out var number) && number >= 1 && number <= printedTargets.Count)
                printedTargets[number - 1](rest);
            else if (line.Length > 0)
                Console.WriteLine("[host] type the number of a thing on the page (and a text for an entry or picker), tab and a tab's name, back, or show");
        }

        /// <summary>
        /// The back button: a popup takes it first, then the top page (a navigation page goes back a
        /// page); on the first page of a modal the modal closes.
        /// </summary>
        void Back()
        {
            Rg.Plugins.Popup.Popup.SendBackPressed(() =>
            {
                var navigation = Application.Current.MainPage.Navigation;
                var root = navigation.ModalStack.LastOrDefault() ?? Application.Current.MainPage;
                if (root.SendBackButtonPressed())
                    return;

                if (navigation.ModalStack.Count > 0)
                    navigation.PopModalAsync();
                else
                    Console.WriteLine("[device] back on the first page: the app goes to the background");
            });
        }

        void Refresh(bool force)
        {
            var app = Application.Current;
            if (app?.MainPage == null)
                return;

            var chain = Chain(app);
            foreach (var page in shown.AsEnumerable().Reverse().Where(p => !chain.Contains(p)).ToList())
                page.SendDisappearing();
            foreach (var page in chain)
                Enable(page);
            if (chain[0].Bounds != Bounds)
                chain[0].Layout(Bounds);
            foreach (var page in chain.Where(p => !shown.Contains(p)).ToList())
                page.SendAppearing();
            shown = chain;

            var top = (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? chain.Last();
            Enable(top);
            var drawn = DrawPage(top, chain.Last());

            if (force || top != printedPage)
                Print(top, drawn, null);
            else if (drawn != printedText)
            {
                // A change is printed once it has stayed for a look, so a page that is loading is not
                // printed at every step.
                if (drawn == changedText)
                    Print(top, drawn, " (changed)");
                else
                    changedText = drawn;
            }
            else
            {
                // Drawn as printed, though maybe anew (a list given again with the same rows): the
                // numbers touch what is drawn now, as a finger touches what the screen shows.
                printedTargets = targets;
                printedLongPresses = longPresses;
            }
        }

        void Print(Page page, string drawn, string note)
        {
            Console.Write($"== {page.GetType().Name} \"{page.Title}\"{note}{Environment.NewLine}{drawn}");
            printedPage = page;
            printedText = drawn;
            changedText = null;
            printedTargets = targets;
            printedLongPresses = longPresses;
        }

        /// <summary>
        /// A command run as the platform runs it: a touch effect's ("N long" holds thing N), a picker's.
        /// </summary>
        static void Run(System.Windows.Input.ICommand command, object parameter)
        {
            if (command?.CanExecute(parameter) == true)
                command.Execute(parameter);
        }

        /// <summary>
        /// The pages shown, outermost first: the top modal page or else the main page, and inside it
        /// the current page of each navigation, tabbed or flyout page.
        /// </summary>
        static List<Page> Chain(Application app)
        {
            var chain = new List<Page>();
            var page = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            while (page != null)
            {
                chain.Add(page);
                page = page is FlyoutPage flyout ? flyout.Detail : (page as IPageContainer<Page>)?.CurrentPage;
            }
            return chain;
        }

        /// <summary>
        /// What a renderer does when it takes the page: from then on the page's alerts are shown.
        /// </summary>
        static void Enable(Page page)
        {
            if (!(bool)isPlatformEnabled.GetValue(page))
                isPlatformEnabled.SetValue(page, true);
        }

        string DrawPage(Page top, Page current)
        {
            text = new StringBuilder();
            targets = new List<Action<string>>();
            longPresses = new Dictionary<int, BindableObject>();

            foreach (var item in top == current ? current.ToolbarItems : Enumerable.Empty<ToolbarItem>())
                Target($"toolbar: {(string.IsNullOrEmpty(item.Text) ? (item.IconImageSource as FileImageSource)?.File : item.Text)}", _ => ((IMenuItemController)item).Activate());
            Walk(top);

            // The tab bar at the bottom (a tab's badge beside its name), under the page and not under
            // a popup; "tab NAME" touches a tab.
            tabs = top == current ? shown.OfType<TabbedPage>().LastOrDefault() : null;
            if (tabs != null)
                Line("tabs: " + string.Join(" | ", tabs.Children.Select(tab =>
                {
                    var badge = (tab as NavigationPage)?.RootPage.GetValue(Plugin.Badge.Abstractions.TabBadge.BadgeTextProperty) as string;
                    return $"{(tab == tabs.CurrentPage ? "*" : "")}{tab.Title}{(string.IsNullOrEmpty(badge) ? "" : $" ({badge})")}";
                })));

            return text.ToString();
        }

        void Line(string line) => text.Append("  ").Append(line).Append(Environment.NewLine);

        /// <summary>
        /// A thing that can be touched; a control takes the touch only when it and every view around it
        /// are enabled, as the phone's renderers let it through. An input transparent control is no
        /// target: the touch goes to what is beneath it.
        /// </summary>
        void Target(string line, Action<string> touch, Element control = null)
        {
            if (control is VisualElement { InputTransparent: true })
            {
                Line(line);
                return;
            }
            targets.Add(value =>
            {
                if (Enabled(control))
                    touch(value);
            });
            Line($"[{targets.Count}] {line}");
        }

        static bool Enabled(Element e) => e == null || !(e is VisualElement { IsEnabled: false }) && Enabled(e.Parent);

        void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            // An input transparent view takes no touch (its taps go to what is beneath it): it is only drawn.
            if (element is VisualElement { InputTransparent: true })
            {
                Draw(element);
                return;
            }
            // A view with the app's touch effect: a tap runs its tap command, "N long" its long press.
            if (TouchEffect.GetLongPressCommand(element) != null)
                longPresses[targets.Count + 1] = element;
            if (TouchEffect.GetTapCommand(element) != null)
            {
                Touchable("tap:", _ => Run(TouchEffect.GetTapCommand(element), TouchEffect.GetCommandParameter(element)), () => Draw(element));
                return;
            }

            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null && !(element is Button))
            {
                Touchable("tap:", _ => tap.SendTapped((View)element), () => Draw(element));
                return;
            }

            Draw(element);
        }

        /// <summary>
        /// Typing as on a phone: the field has the focus while the text changes, and loses it after.
        /// </summary>
        static void Type(VisualElement input, Action typing)
        {
            ((IElementController)input).SetValueFromRenderer(isFocusedKey, true);
            typing();
            ((IElementController)input).SetValueFromRenderer(isFocusedKey, false);
        }

        void Draw(Element element)
        {
            switch (element)
            {
                case Label label:
                    var labelText = label.Text ?? label.FormattedText?.ToString();
                    if (!string.IsNullOrWhiteSpace(labelText))
                        Line(labelText);
                    return;
                case Entry entry:
                    Target($"entry \"{entry.Placeholder}\": {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}", value => Type(entry, () => entry.Text = value), entry);
                    return;
                case Editor editor:
                    Target($"editor \"{editor.Placeholder}\": {editor.Text}", value => Type(editor, () => editor.Text = value), editor);
                    return;
                case SearchBar searchBar:
                    Target($"search \"{searchBar.Placeholder}\": {searchBar.Text}", value =>
                    {
                        if (value == null)
                            ((ISearchBarController)searchBar).OnSearchButtonPressed();
                        else
                            Type(searchBar, () => searchBar.Text = value);
                    }, searchBar);
                    return;
                case Button button:
                    Target($"button: {(string.IsNullOrEmpty(button.Text) ? (button.ImageSource as FileImageSource)?.File : button.Text)}{(Enabled(button) ? "" : " (disabled)")}", _ => ((IButtonController)button).SendClicked(), button);
                    return;
                case ImageButton imageButton:
                    Target($"image button: {(imageButton.Source as FileImageSource)?.File}", _ => ((IButtonController)imageButton).SendClicked(), imageButton);
                    return;
                case Switch toggle:
                    Target($"switch: {(toggle.IsToggled ? "on" : "off")}", _ => toggle.IsToggled = !toggle.IsToggled, toggle);
                    return;
                case CheckBox checkBox:
                    Target($"check box: {(checkBox.IsChecked ? "checked" : "not checked")}", _ => checkBox.IsChecked = !checkBox.IsChecked, checkBox);
                    return;
                case TelnoTor.Mobile.MelleMex.Controls.MultilineTextPicker shown when shown.ShowItemsCommand != null:
                    // As the phone's renderer does, a touch runs the command that shows the items.
                    Target($"picker \"{shown.Title}\": {shown.SelectedItem}", _ => Run(shown.ShowItemsCommand, shown.ShowItemsCommandParameter), shown);
                    return;
                case Picker picker:
                    Target($"picker \"{picker.Title}\": {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")}  ({string.Join(" | ", picker.Items.Take(MaxRows))})",
                        value => picker.SelectedIndex = picker.Items.IndexOf(picker.Items.FirstOrDefault(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase))), picker);
                    return;
                case DatePicker datePicker:
                    Target($"date: {datePicker.Date:yyyy-MM-dd}{(Enabled(datePicker) ? "" : " (disabled)")}", value =>
                    {
                        if (DateTime.TryParse(value, out var date))
                            datePicker.Date = date;
                    }, datePicker);
                    return;
                case TimePicker timePicker:
                    Target($"time: {timePicker.Time:hh\\:mm}{(Enabled(timePicker) ? "" : " (disabled)")}", value =>
                    {
                        if (TimeSpan.TryParse(value, out var time))
                            timePicker.Time = time;
                    }, timePicker);
                    return;
                case SignaturePad.Forms.SignaturePadView pad:
                    // A finger drawing on the pad: "N sign" adds a stroke across it.
                    Target($"signature pad: {(pad.IsBlank ? "blank" : "signed")} (N sign draws){(pad.IsEnabled ? "" : " (disabled)")}",
                        _ => pad.AddStroke(Enumerable.Range(0, 30).Select(i => new Point(20 + i * 10, 100 + 30 * Math.Sin(i * 0.8)))), pad);
                    return;
                case TelnoTor.Mobile.MelleMex.Controls.PdfView pdfView when !string.IsNullOrEmpty(pdfView.Uri):
                    PdfFile(pdfView.Uri);
                    return;
                case WebView webView:
                    // What the web view would render: the text of its page (tags and styles left
                    // out), or the address it opens.
                    if (webView.Source is HtmlWebViewSource htmlSource && !string.IsNullOrWhiteSpace(htmlSource.Html))
                        Line(System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(htmlSource.Html,
                            "<(style|script|head)[^>]*>.*?</\\1>|<[^>]*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "\\s+", " ")).Trim());
                    else if (webView.Source is UrlWebViewSource urlSource)
                        Line($"web page: {urlSource.Url}");
                    return;
                case ListView listView:
                    WalkList(listView);
                    return;
                case ItemsView itemsView:
                    WalkItems(itemsView);
                    return;
                case TableView tableView:
                    var model = ((ITableViewController)tableView).Model;
                    for (var s = 0; s < model.GetSectionCount(); s++)
                    {
                        if (!string.IsNullOrEmpty(model.GetSectionTitle(s)))
                            Line(model.GetSectionTitle(s));
                        for (var r = 0; r < model.GetRowCount(s); r++)
                        {
                            var section = s;
                            var row = r;
                            Row(model.GetCell(s, r), () => model.RowSelected(section, row));
                        }
                    }
                    return;
            }

            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child);
        }

        /// <summary>
        /// What a PDF view would show: the file it holds, and its text (the strings a PDF page
        /// shows, or the lines of a file that is text).
        /// </summary>
        void PdfFile(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                Line($"pdf view: {path} (no such file)");
                return;
            }
            var content = System.IO.File.ReadAllText(path, Encoding.Latin1);
            Line($"pdf view: {System.IO.Path.GetFileName(path)} ({content.Length} bytes)");
            var lines = content.StartsWith("%PDF")
                ? Regex.Matches(content, @"\(((?:\\.|[^\\)])*)\)\s*Tj").Select(m => Regex.Unescape(m.Groups[1].Value))
                : content.Split('\n');
            foreach (var line in lines.Where(l => !string.IsNullOrWhiteSpace(l)).Take(MaxRows))
                Line(line.TrimEnd());
        }

        void WalkList(ListView listView)
        {
            if (listView.HeaderElement != null)
                Walk(listView.HeaderElement);

            var items = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
            if (listView.IsGroupingEnabled)
            {
                for (var g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    if (group.HeaderContent != null)
                        Cell(group.HeaderContent);
                    for (var i = 0; i < group.Count && i < MaxRows; i++)
                    {
                        var groupIndex = g;
                        var index = i;
                        var cell = group[i];
                        Row(cell, () => listView.NotifyRowTapped(groupIndex, index, cell));
                    }
                }
            }
            else
            {
                for (var i = 0; i < items.Count && i < MaxRows; i++)
                {
                    var index = i;
                    var cell = items[i];
                    Row(cell, () => listView.NotifyRowTapped(index, cell));
                }
                if (items.Count > MaxRows)
                    Line($"... {items.Count - MaxRows} more rows");
            }

            if (listView.FooterElement != null)
                Walk(listView.FooterElement);
        }

        /// <summary>
        /// A collection view's items are made from its templates, as its renderer would, and kept for
        /// the item in that view.
        /// </summary>
        void WalkItems(ItemsView itemsView)
        {
            var items = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (items.Count == 0)
            {
                if (itemsView.EmptyView is string empty)
                    Line(empty);
                else if (itemsView.EmptyView is View emptyView)
                    Walk(emptyView);
                return;
            }

            var selectable = itemsView as SelectableItemsView;
            var grouped = itemsView is GroupableItemsView groupable && groupable.IsGrouped;
            foreach (var item in items.Take(MaxRows))
            {
                if (grouped)
                {
                    WalkItem(itemsView, ((GroupableItemsView)itemsView).GroupHeaderTemplate, item);
                    foreach (var groupItem in ((IEnumerable)item).Cast<object>().Take(MaxRows))
                        WalkItem(itemsView, itemsView.ItemTemplate, groupItem, selectable);
                }
                else
                    WalkItem(itemsView, itemsView.ItemTemplate, item, selectable);
            }
            if (items.Count > MaxRows)
                Line($"... {items.Count - MaxRows} more items");
        }

        void WalkItem(ItemsView itemsView, DataTemplate template, object item, SelectableItemsView selectable = null)
        {
            if (selectable != null && selectable.SelectionMode != SelectionMode.None)
                Touchable("select:", _ => selectable.SelectedItem = item, () => DrawItem(itemsView, template, item));
            else
                DrawItem(itemsView, template, item);
        }

        void DrawItem(ItemsView itemsView, DataTemplate template, object item)
        {
            if (template == null)
            {
                Line(item?.ToString());
                return;
            }

            var views = itemViews.GetOrCreateValue(itemsView);
            if (!views.TryGetValue(item, out var view))
            {
                var selected = template is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : template;
                var content = selected.CreateContent();
                view = content as View ?? (content as ViewCell)?.View;
                if (view == null)
                {
                    Line(item?.ToString());
                    return;
                }
                view.BindingContext = item;
                view.Parent = itemsView;
                views.Add(item, view);
            }
            Walk(view);
        }

        void Row(Cell cell, Action tap)
        {
            Touchable("row:", _ => tap(), () => Cell(cell));
        }

        /// <summary>
        /// A thing touched as a whole (a row, an item, a view with a tap): its number goes before the
        /// lines drawn in it, on the same line when there is one.
        /// </summary>
        void Touchable(string line, Action<string> touch, Action draw)
        {
            Target(line, touch);
            var start = text.Length;
            var count = targets.Count;
            draw();
            var drawn = text.ToString(start, text.Length - start);
            if (targets.Count == count && drawn.IndexOf(Environment.NewLine) == drawn.Length - Environment.NewLine.Length)
            {
                text.Length = start - Environment.NewLine.Length;
                text.Append(' ').Append(drawn.TrimStart());
            }
        }

        void Cell(Cell cell)
        {
            switch (cell)
            {
                case TextCell textCell:
                    Line(string.IsNullOrEmpty(textCell.Detail) ? textCell.Text : $"{textCell.Text} / {textCell.Detail}");
                    break;
                case SwitchCell switchCell:
                    Target($"{switchCell.Text}: {(switchCell.On ? "on" : "off")}", _ => switchCell.On = !switchCell.On);
                    break;
                case EntryCell entryCell:
                    Target($"{entryCell.Label} \"{entryCell.Placeholder}\": {entryCell.Text}", value => entryCell.Text = value);
                    break;
                case ViewCell viewCell when viewCell.View != null:
                    Walk(viewCell.View);
                    break;
            }
        }
    }
}
