/*
 * List cell whose layout comes entirely from compiled XAML; the constructor only loads that
 * markup.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiteJobCell : ViewCell
    {
        public SiteJobCell()
        {
            InitializeComponent();
        }
    }
}
