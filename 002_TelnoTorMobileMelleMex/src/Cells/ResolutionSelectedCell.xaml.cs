/*
 * A cell whose content is defined in its compiled XAML; the constructor only loads that markup.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResolutionSelectedCell
    {
        public ResolutionSelectedCell()
        {
            this.InitializeComponent();
        }
    }
}
