/*
 * Code-behind for a compiled XAML view derived from CustomContentView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Cells.Base;

namespace TelnoTor.Mobile.MelleMex.Cells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TimeCardDetailOtherHoursView : CustomContentView
    {
        public TimeCardDetailOtherHoursView()
        {
            // Builds the markup-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
