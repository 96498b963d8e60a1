/*
 * Wraps SignaturePadView so every instance takes its colors from AppStyles.ColorSet at
 * construction, choosing the stroke color by ThemeService.IsLight.
 */
using SignaturePad.Forms;

using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Styles;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class SignaturePad : SignaturePadView
    {
        public SignaturePad() : base()
        {
            // When ThemeService.IsLight is false, StrokeColor takes ControlBgColor; otherwise the
            // stroke keeps the value the SignaturePadView base gave it.
            if (ThemeService.IsLight) SignatureLineColor = AppStyles.ColorSet.LightTextColor;
            else StrokeColor = AppStyles.ColorSet.ControlBgColor;

            BackgroundColor = AppStyles.ColorSet.MainSecondaryColor;
            SignatureLineColor = AppStyles.ColorSet.SignaturePadPromptTextColor;
            CaptionTextColor = AppStyles.ColorSet.SignaturePadPromptTextColor;
            PromptTextColor = AppStyles.ColorSet.SignaturePadPromptTextColor;
        }
    }
}
