/*
 * Builds a page with a text editor where the user describes a problem before sending debug data by
 * email, placing a title prompt above the layout inherited from SingleEditorPage.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SendLocalDataPage : SingleEditorPage
  {
    public override string ToolbarItemName => Texts.SendDebugDataEmail;

    public SendLocalDataPage()
    {
      InitializeComponent();
      // Set after InitializeComponent, so this replaces any content the XAML assigned.
      Content = new StackLayout
      {
        Children =
        {
          new TitleHeader {Text = Texts.SendDebugDataPleaseDescribeTheProblem},
          PageLayout
        }
      };
    }
  }
}
