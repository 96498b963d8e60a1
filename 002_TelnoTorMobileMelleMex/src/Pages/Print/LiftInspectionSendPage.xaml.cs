/*
 * Code-behind for a XAML page derived from CustomizedBackButtonPage; XamlCompilation compiles its
 * markup at build time, and the class adds no logic beyond construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Pages.Print
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiftInspectionSendPage : CustomizedBackButtonPage
    {
        #region Inicialització

        public LiftInspectionSendPage() : base()
        {
            // Loads the compiled XAML and assigns its named elements, which stay null until this
            // call runs.
            InitializeComponent();
        }

        #endregion
    }
}
