/*
 * Holds the main menu's entry labels as compile-time English strings. Unlike SupportMenuConsts,
 * which reads Texts on each access, these are fixed and not localized.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Constants
{
    internal class MainMenuConsts
    {
        public const string Title = "Actions";
        public const string LogOut = "Log Out";
        public const string Home = "Home";
        public const string JobList = "Job List";
        public const string SendImage = "Send Image";
        public const string SupportMenu = "Support menu";
        public const string LinkToTechManual = "Link to Tech Manual";
        public const string DocumentPortal = "Document Portal";
        public const string ItemsOnTruck = "Items On Truck";
        public const string Notifications = "Notifications";
        public const string AppTheme = "Change App Theme";
        /// <summary>
        /// This label and Notifications are separate entries with different text.
        /// </summary>
        public const string JobsNotifications = "Jobs Notifications";
    }
}
