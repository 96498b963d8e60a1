/*
 * Internal item dispositions, adding a new item or replacing one, each with its resource key.
 */
using TelnoTor.Mobile.MelleMex.Attributes;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    internal enum ItemDisposition
    {
        [ResourceText("ItemDispositionAddNewItem")]
        ADD,

        [ResourceText("ItemDispositionReplaceItem")]
        REPLAC
    }
}
