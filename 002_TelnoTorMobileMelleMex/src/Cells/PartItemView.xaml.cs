/*
 * Code-behind for a compiled XAML cell view that derives from CommandView.
 */
using TelnoTor.Mobile.MelleMex.Cells.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartItemView : CommandView
    {
        public PartItemView()
        {
            // Builds this view's elements from its XAML markup.
            InitializeComponent();
        }
    }
}
