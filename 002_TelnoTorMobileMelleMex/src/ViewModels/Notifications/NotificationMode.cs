/*
 * Defines two enums, and each starts with an All member that takes the default value zero.
 */
namespace TelnoTor.Mobile.MelleMex.ViewModels.Notifications
{
    public enum NotificationMode
    {
        All,
        Private,
        Public
    }

    public enum NotificationType
    {
        All, 
        General,
        Appointments,
        Achivements
    }
}
