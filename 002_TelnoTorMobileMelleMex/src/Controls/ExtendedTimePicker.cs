/*
 * Forwards IDateTimePicker members to TimePicker's own properties through explicit interface
 * members, so callers holding the interface can set the format and styling. Through the interface,
 * only Format can be read.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class ExtendedTimePicker: TimePicker, IDateTimePicker
    {
        public ExtendedTimePicker(): base()
        {}
        #region IDateTimePicker implementation

        string IDateTimePicker.Format
        {
            get { return Format; }
            set { Format = value; }
        }

        /// <summary>
        /// This member is write-only through the interface, so read TextColor on the picker
        /// instance instead.
        /// </summary>
        Color IDateTimePicker.TextColor
        {
            set { TextColor = value; }
        }

        FontAttributes IDateTimePicker.FontAttributes
        {
            set { FontAttributes = value; }
        }

        string IDateTimePicker.FontFamily
        {
            set { FontFamily = value; }
        }

        double IDateTimePicker.FontSize
        {
            set { FontSize = value; }
        }

        #endregion
    }
}
