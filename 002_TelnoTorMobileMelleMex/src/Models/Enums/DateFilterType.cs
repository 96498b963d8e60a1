/*
 * Date filter choices relative to today: past, today, or future.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum DateFilterType
    {
        Past,
        Today,
        Future
    }
}
