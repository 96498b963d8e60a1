/*
 * Adds a bindable IsVisible to a toolbar item. Each change of IsVisible calls UpdateVisibility,
 * which adds the item to ParentPage's ToolbarItems or removes it from them. ParentPage has no
 * change handler, so it must be set before IsVisible changes for anything to happen. An item that
 * is added back is appended to the end of the collection, so its position among the other items
 * can move.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Toolbar item that can be hidden: while IsVisible is false it is taken off ParentPage's
    /// toolbar, and put back when it turns true.
    /// </summary>
    public class HideableToolbarItem : ToolbarItem
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(HideableToolbarItem), true, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((HideableToolbarItem)bindable).UpdateVisibility());

        public static readonly BindableProperty ParentPageProperty =
            BindableProperty.Create(nameof(ParentPage), typeof(Page), typeof(HideableToolbarItem), null, BindingMode.OneWay);

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set
            {
                // Only a real change gets past this check. Bindings that call SetValue directly
                // still fire the propertyChanged callback, which runs UpdateVisibility.
                if (IsVisible == value) return;
                SetValue(IsVisibleProperty, value);
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public Page ParentPage
        {
            get => (Page)GetValue(ParentPageProperty);
            set
            {
                if (Equals(ParentPage, value)) return;
                SetValue(ParentPageProperty, value);
                OnPropertyChanged(nameof(ParentPage));
            }
        }

        private void UpdateVisibility()
        {
            var items = ParentPage?.ToolbarItems;
            // With no ParentPage set, or a page without toolbar items, a visibility change is
            // silently ignored.
            if (items == null)
            {
                return;
            }

            // The Contains checks keep the item from being added twice or removed when it is
            // absent. For example, setting true while already listed changes nothing.
            if (IsVisible && !items.Contains(this))
            {
                items.Add(this);
            }
            else if (!IsVisible && items.Contains(this))
            {
                items.Remove(this);
            }
        }
    }
}
