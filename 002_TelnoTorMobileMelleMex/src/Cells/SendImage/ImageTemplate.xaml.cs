using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.SendImage
{
    /// <summary>
    /// One photo of the upload list (a StringImageSource): the chosen photos carry a check mark,
    /// and while several are chosen at once the others are dimmed.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageTemplate : Grid
    {
        public static readonly BindableProperty IsMultiSelectEnabledProperty =
            BindableProperty.Create(nameof(IsMultiSelectEnabled), typeof(bool), typeof(ImageTemplate), false, BindingMode.OneWay);

        public ImageTemplate()
        {
            InitializeComponent();
        }

        public bool IsMultiSelectEnabled
        {
            get => (bool)GetValue(IsMultiSelectEnabledProperty);
            set => SetValue(IsMultiSelectEnabledProperty, value);
        }
    }
}
