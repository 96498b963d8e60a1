/*
 * Page code-behind whose constructor only builds the layout declared in its XAML.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages.TimeCard
{
    public partial class PayPeriodDatesPage : CustomizedBackButtonPage
    {
        public PayPeriodDatesPage()
        {
            InitializeComponent();
        }
    }
}
