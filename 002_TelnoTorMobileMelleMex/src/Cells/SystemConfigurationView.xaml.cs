/*
 * A compiled XAML view that, when tapped, runs the inherited tap handling and then shows the
 * button on its fieldWithImage control.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelnoTor.Mobile.MelleMex.Cells.Base;
using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemConfigurationView : ParentContextView
    {
        public SystemConfigurationView()
        {
            // This builds the XAML tree and assigns fieldWithImage, which OnTapped needs.
            InitializeComponent();
        }

        protected override void OnTapped()
        {
            base.OnTapped();

            this.fieldWithImage.IsButtonVisible = true;
        }
    }
}
