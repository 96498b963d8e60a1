/*
 * A Xamarin.Forms list cell whose XAML-built layout can bind to a command supplied through its
 * bindable InventoryCommand property.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobCell : ViewCell
    {
        /// <summary>
        /// Defaults to null and binds one way, so the cell only receives the command from its
        /// source.
        /// </summary>
        public static readonly BindableProperty InventoryCommandProperty = BindableProperty.Create("InventoryCommand", typeof(ICommand), typeof(JobCell), null, BindingMode.OneWay);
        public ICommand InventoryCommand
        {
            get => (ICommand)GetValue(InventoryCommandProperty);
            set
            {
                // Assigning the same command again stores nothing and raises no change
                // notification.
                if (Equals(InventoryCommand, value))
                {
                    return;
                }

                SetValue(InventoryCommandProperty, value);
                OnPropertyChanged(nameof(InventoryCommand));
            }
        }

        public JobCell()
        {
            InitializeComponent();
        }
    }
}
