/*
 * Button that applies the login button style class on creation and switches its background between
 * two colors whenever IsEnabled changes.
 */
using System.Runtime.CompilerServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
  public class LoginButton : Button
  {
    public LoginButton() => this.SetStyleWithClass(nameof(StyleKeys.LoginButtonStyle));

    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      base.OnPropertyChanged(propertyName);

      if (propertyName != IsEnabledProperty.PropertyName) return;
      
      // Enabled uses BlueLight, disabled uses PrimaryLightDisabled.
      BackgroundColor = IsEnabled ? AppStyles.ColorSet.BlueLight : AppStyles.ColorSet.PrimaryLightDisabled;
    }
  }
}
