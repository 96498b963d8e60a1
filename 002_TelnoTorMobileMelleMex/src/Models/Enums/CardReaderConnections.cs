/*
 * Card reader connection types, USB or audio, each with a ResourceText key for its display label.
 */
using TelnoTor.Mobile.MelleMex.Attributes;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum CardReaderConnections
    {
        [ResourceText("CardReaderConnectionUsb")]
        Usb,
        
        [ResourceText("CardReaderConnectionAudio")]
        Audio
    }
}
