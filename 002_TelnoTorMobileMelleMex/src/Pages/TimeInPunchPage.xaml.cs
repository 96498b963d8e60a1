/*
 * Code-behind for a page whose XAML markup is compiled at build time, deriving from
 * CustomizedBackButtonPage.
 */
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
  [XamlCompilation( XamlCompilationOptions.Compile )]
  public partial class TimeInPunchPage : CustomizedBackButtonPage
  {
    public TimeInPunchPage()
    {
      // Creates the controls declared in the page's XAML markup.
      InitializeComponent();
    }
  }
}
