/*
 * Declares a job page type over CustomizedBackButtonPage; its constructor adds no work of its own.
 */
using TelnoTor.Mobile.MelleMex.Effects;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    public class BaseJobPage : CustomizedBackButtonPage
    {       
        public BaseJobPage()
        {
            
        }
    }
}
