/*
 * Code-behind for a list cell whose visuals come from its XAML markup.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    public partial class DailyActivitiesNonProdCell : ViewCell
    {
        public DailyActivitiesNonProdCell()
        {
            InitializeComponent();
        }
    }
}
