/*
 * Code-behind for a BaseJobPage subclass whose constructor only builds the page from its XAML.
 */
using TelnoTor.Mobile.MelleMex.Extensions;

using TelnoTor.Mobile.MelleMex.Services;


namespace TelnoTor.Mobile.MelleMex.Pages.AlarmCom
{
    public partial class CreateACAccountPage : BaseJobPage
    {
        public CreateACAccountPage()
        {
            // Creates the XAML-declared controls, so any code that uses them must come after this
            // call.
            InitializeComponent();
        }
    }
}
