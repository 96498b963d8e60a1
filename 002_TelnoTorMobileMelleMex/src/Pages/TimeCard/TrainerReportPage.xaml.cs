/*
 * Code-behind for a page derived from CustomizedBackButtonPage, whose constructor here just loads
 * the page's XAML layout.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Converters;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Texts = TelnoTor.Mobile.MelleMex.Resources.Texts;

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainerReportPage : CustomizedBackButtonPage {

        public TrainerReportPage() {

            // Builds the page's elements from its XAML markup, so named elements stay null until
            // this call runs.
            InitializeComponent ();

        }

    }

}
