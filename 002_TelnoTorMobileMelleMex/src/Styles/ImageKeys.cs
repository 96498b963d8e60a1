/*
 * Names of image resources for tab bar items, contact actions, add and edit buttons, chevrons and
 * the iOS back arrow. It also holds a dark-variant suffix and a PNG extension string.
 */
namespace TelnoTor.Mobile.MelleMex.Styles
{
    public static class ImageKeys
    {
        #region TabBarPageView

        public static string Jobs = "jobs";
        public static string TimeCard = "timeCard";
        public static string Notifications = "notifications";
        public static string More = "more";

        #endregion

        public static string Phone = "phone";
        public static string SendMail = "send_email";
        public static string Actions = "actions";

        /// <summary>
        /// Const members can appear in attribute arguments and switch labels. The static string
        /// fields cannot, and they can be reassigned at runtime.
        /// </summary>
        public const string JustAddImage = "add";
        public const string AddImage = "ic_add";
        public const string EditImage = "edit";

        public const string DarkImagePrefix = "_dark";

        public static string ChevronDown = "ic_chevron_down";
        public static string ChevronRight = "ic_chevron_right";
        public const string iOSBackImage = "iosbackarrow";

        public const string PngExtension = ".png";
    }
}
