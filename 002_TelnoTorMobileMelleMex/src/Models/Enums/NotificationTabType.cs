/*
 * Notification tab kinds: job, data, or message.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum NotificationTabType
    {
        Job,
        Data,
        Message
    }
}
