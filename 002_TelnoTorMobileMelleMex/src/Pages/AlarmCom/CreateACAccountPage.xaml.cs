using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Common.Core.Data.Processes;

using TelnoTor.Mobile.MelleMex.Services;

using TelnoTor.Mobile.MelleMex.ViewModel.AlarmCom;

namespace TelnoTor.Mobile.MelleMex.Pages.AlarmCom
{
    public partial class CreateACAccountPage : BaseJobPage
    {
        public CreateACAccountPage()
        {
            // Builds the XAML-declared controls; they are unusable until this runs.
            InitializeComponent();
        }
    }
}
