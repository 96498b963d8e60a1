/*
 * A BaseJobPage whose only behavior is building its layout from compiled XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignPage : BaseJobPage
    {
        public ESignPage()
        {
            // Named XAML controls stay null until this call builds them.
            InitializeComponent();
        }
    }
}
