using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// Date and time pickers seen alike, so a titled picker field can format and style either.
    /// </summary>
    public interface IDateTimePicker
    {
        string Format { get; set; }

        Color TextColor { set; }

        FontAttributes FontAttributes { set; }

        string FontFamily { set; }

        double FontSize { set; }
    }
}
