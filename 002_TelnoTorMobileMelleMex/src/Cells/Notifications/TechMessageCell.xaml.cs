/*
 * Declares a list cell whose content comes entirely from its XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Cells.Notifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TechMessageCell : ViewCell
    {
        public TechMessageCell()
        {
            // Builds the views declared in the XAML; fields for named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
