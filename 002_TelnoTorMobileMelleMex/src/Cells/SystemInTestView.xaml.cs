/*
 * Code-behind for a CommandView subclass whose visual content is defined in compiled XAML.
 */
using TelnoTor.Mobile.MelleMex.Cells.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemInTestView : CommandView
    {
        public SystemInTestView()
        {
            // Loads the XAML-defined content, which runs after the CommandView base constructor
            // has finished.
            InitializeComponent ();
        }
    }
}
