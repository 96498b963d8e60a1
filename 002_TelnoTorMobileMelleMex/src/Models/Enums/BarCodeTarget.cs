/*
 * Names the two serial number targets: the item's own and the item being replaced.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum BarCodeTarget
    {
        ItemSerialNo,
        ItemBeingReplacedSerialNo
    }
}
