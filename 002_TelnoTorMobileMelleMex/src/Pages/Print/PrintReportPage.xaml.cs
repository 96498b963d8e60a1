/*
 * Page code-behind that, whenever a switch cell is toggled, has the bound print report view model
 * re-check which emails are selected.
 */
using TelnoTor.Mobile.MelleMex.ViewModels.Print;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.Print
{
    public partial class PrintReportPage : BaseJobPage
    {
        public PrintReportPage()
        {
            InitializeComponent();
        }

        void SwitchCell_OnOnChanged(object sender, ToggledEventArgs e)
        {
            // Ignores the toggle if the binding context is unset or of another type.
            if (!(this.BindingContext is PrintReportViewModel printReportViewModel)) return;

            printReportViewModel.CheckSelectedEmails();
        }
    }
}
