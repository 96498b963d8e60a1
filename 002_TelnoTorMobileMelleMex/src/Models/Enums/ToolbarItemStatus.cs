/*
 * Toolbar item modes: add, edit, sync, or none, with None declared last.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum ToolbarItemStatus
    {
        Add,
        Edit,
        Sync,
        None
    }
}
