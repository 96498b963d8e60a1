/*
 * Declares a page, derived from CustomizedBackButtonPage, whose constructor only builds its layout
 * from the XAML markup.
 */
using Microsoft.AppCenter.Crashes;
using TelnoTor.Mobile.MelleMex.Behaviors;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class CreateJobPage : CustomizedBackButtonPage
    {
        public CreateJobPage ()
        {
            // Creates the controls declared in the XAML, so any later constructor code touching
            // named elements must come after this call.
            InitializeComponent ();
        }
    }
}
