/*
 * A XAML-compiled view that exposes a bindable Command property, so its page can hand it an
 * ICommand through data binding.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobPartView
    {
        /// <summary>
        /// Command starts as null and binds two-way by default.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(JobPartView), null, BindingMode.TwoWay);

        public JobPartView()
        {
            InitializeComponent();
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                // Assigning the command it already holds returns early, so nothing is stored and
                // no change is raised.
                if (Equals(Command, value))
                    return;
                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
