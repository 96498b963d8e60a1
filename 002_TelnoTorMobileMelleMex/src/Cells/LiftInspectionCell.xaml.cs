/*
 * Defines a Xamarin.Forms list cell that exposes three bindable ICommand properties (form, email
 * and PDF actions), so a parent can hand each cell its actions. The wrappers read through
 * GetValue, and their setters do nothing when given the current command and otherwise store it
 * with SetValue and raise a change notification.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiftInspectionCell : ViewCell
    {
        /// <summary>
        /// No default value is given, so the command is null until set; bindings write through
        /// SetValue and bypass the wrapper's setter below.
        /// </summary>
        public static readonly BindableProperty FormCommandProperty = 
            BindableProperty.Create(nameof(FormCommand), typeof(ICommand), typeof(LiftInspectionCell));

        public static readonly BindableProperty EmailCommandProperty =
            BindableProperty.Create(nameof(EmailCommand), typeof(ICommand), typeof(LiftInspectionCell));

        public static readonly BindableProperty PdfCommandProperty =
            BindableProperty.Create(nameof(PdfCommand), typeof(ICommand), typeof(LiftInspectionCell));

        public LiftInspectionCell()
        {
            // Loads the compiled XAML for this cell.
            InitializeComponent();
        }
       
        public ICommand FormCommand
        {
            get => (ICommand) GetValue(FormCommandProperty);
            set
            {
                // Static object.Equals also handles a null current or new command.
                if (Equals(FormCommand, value))
                {
                    return;
                }

                SetValue(FormCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand EmailCommand
        {
            get => (ICommand) GetValue(EmailCommandProperty);
            set
            {
                // Skips the store and notification when the same command is assigned again.
                if (Equals(EmailCommand, value))
                {
                    return;
                }

                SetValue(EmailCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand PdfCommand
        {
            get => (ICommand) GetValue(PdfCommandProperty);
            set
            {
                if (Equals(PdfCommand, value))
                {
                    return;
                }

                // Saves the command in the bindable property, then notifies listeners of the
                // change.
                SetValue(PdfCommandProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
