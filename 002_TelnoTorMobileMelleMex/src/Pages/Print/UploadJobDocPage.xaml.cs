/*
 * A Xamarin.Forms page built on BaseJobPage, with its layout compiled from XAML.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Print
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadJobDocPage : BaseJobPage
    {
        public UploadJobDocPage()
        {
            // Loads the XAML layout; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
