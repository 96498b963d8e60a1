/*
 * Code-behind for a job page whose content comes entirely from its XAML, which InitializeComponent
 * loads.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    public partial class ViewJobPartPage : BaseJobPage
    {
        #region Constructors
        public ViewJobPartPage()
        {
            InitializeComponent();
        }
        #endregion
    }
}
