/*
 * Maps a Theme value to a fresh IColorSet instance, so each call returns a new palette object.
 */
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Styles.Base;
using TelnoTor.Mobile.MelleMex.Styles.ColorSets;

namespace TelnoTor.Mobile.MelleMex.Styles.Manager
{
    class ColorSetFactory : IColorSetFactory
    {
        public IColorSet CreateColorSet(Theme theme)
        {
            switch (theme)
            {
                // Sharing a label with Light means any Theme value other than Dark falls back to
                // the light palette.
                default:
                case Theme.Light:
                    return new LightColorSet();
                case Theme.Dark:
                    return new DarkColorSet();
            }
        }
    }
}
