/*
 * Code-behind for a Xamarin.Forms ViewCell whose content is built entirely from its compiled XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SerialNumberCell : ViewCell
    {
        public SerialNumberCell()
        {
            InitializeComponent();
        }
    }
}
