/*
 * A list cell whose layout and content come entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiteNotesCell : ViewCell
    {
        public SiteNotesCell() => InitializeComponent();
    }
}
