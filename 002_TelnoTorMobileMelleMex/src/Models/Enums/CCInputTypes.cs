/*
 * Two ways card data is entered, manually or through a card reader, each with a resource text key.
 */
using TelnoTor.Mobile.MelleMex.Attributes;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum CCInputTypes
    {
        [ResourceText("CCInputTypeManually")]
        Manually,

        [ResourceText("CCInputTypeCardReader")]
        CardReader
    }
}
