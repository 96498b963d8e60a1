/*
 * Shows the dashboard page, whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DashboardPage : BasePage
  {
    public DashboardPage()
    {
      InitializeComponent();
    }
  }
}
