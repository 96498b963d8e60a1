/*
 * A Xamarin.Forms list cell whose layout comes from compiled XAML and which carries three bindable
 * ICommand properties, so a containing page or binding can hand the cell commands for panel
 * location editing, system type updates and system image uploads.
 */
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms; 
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Systems
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemCell : ViewCell
    {
        /// <summary>
        /// Registered with no default value, so the command stays null until a binding or the
        /// setter supplies one.
        /// </summary>
        public static readonly BindableProperty EditPanelLocationCommandProperty =
            BindableProperty.Create(nameof(EditPanelLocationCommand),
                                    typeof(ICommand),
                                    typeof(SystemCell));

        public static readonly BindableProperty UpdateSystemTypeCommandProperty =
            BindableProperty.Create(nameof(UpdateSystemTypeCommand),
                                    typeof(ICommand),
                                    typeof(SystemCell));

/// <summary>
/// The setter returns early when the new command equals the current one, so reassigning the same
/// command raises no extra change notification; bindings write through SetValue and bypass this
/// wrapper.
/// </summary>
public static readonly BindableProperty UploadSystemImagesCommandProperty = BindableProperty.Create(nameof(UploadSystemImagesCommand), typeof(ICommand), typeof(SystemCell)); public ICommand EditPanelLocationCommand { get => (ICommand)GetValue(EditPanelLocationCommandProperty); set { if (Equals(EditPanelLocationCommand, value)) return; SetValue(EditPanelLocationCommandProperty, value); OnPropertyChanged(); } }

        public ICommand UpdateSystemTypeCommand { get => (ICommand)GetValue(UpdateSystemTypeCommandProperty); set { if (Equals(UpdateSystemTypeCommand, value)) return; SetValue(UpdateSystemTypeCommandProperty, value); OnPropertyChanged(); } }

        public ICommand UploadSystemImagesCommand { get => (ICommand)GetValue(UploadSystemImagesCommandProperty); set { if (Equals(UploadSystemImagesCommand, value)) return; SetValue(UploadSystemImagesCommandProperty, value); OnPropertyChanged(); } }

        public SystemCell()
        {
            // Loads the compiled XAML layout; without it the cell has no visual content.
            InitializeComponent();
        }
    }
}
