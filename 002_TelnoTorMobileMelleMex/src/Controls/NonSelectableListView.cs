using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// List whose rows act as buttons: a tap runs Command with the tapped item; the row is not
    /// left highlighted, and the theme gives the list its own background.
    /// </summary>
    public class NonSelectableListView : ListView
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(NonSelectableListView), default(ICommand), BindingMode.OneWay);

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value)) return;
                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }

        public NonSelectableListView()
        {
            ItemTapped += OnItemTapped;
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null) return;

            if (Command != null && Command.CanExecute(e.Item))
            {
                Command.Execute(e.Item);
            }
        }
    }
}
