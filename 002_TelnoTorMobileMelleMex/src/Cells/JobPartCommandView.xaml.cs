/*
 * Code-behind for a compiled XAML cell view built on CommandView.
 */
using TelnoTor.Mobile.MelleMex.Cells.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobPartCommandView : CommandView
    {
        public JobPartCommandView()
        {
            // Loads the layout declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
