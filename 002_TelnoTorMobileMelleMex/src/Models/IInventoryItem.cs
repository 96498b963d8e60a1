/*
 * Read-only inventory item view: item number, description, and whether serial numbers are present.
 */
namespace TelnoTor.Mobile.MelleMex.Models
{
    public interface IInventoryItem
    {
        bool AreSerialNumbersPresent { get; }

        string Item_No { get; }

        string Descr { get; }
    }
}
