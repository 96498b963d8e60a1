/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from XAML.
 */
namespace TelnoTor.Mobile.MelleMex.Cells
{
    public partial class DailyActivitiesJobCell : Xamarin.Forms.ViewCell
    {
        public DailyActivitiesJobCell()
        {
            // Loads the XAML layout; without this call the cell stays empty.
            this.InitializeComponent();
        }
    }
}
