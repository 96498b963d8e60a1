/*
 * Holds one class-name string, TimeOffType, matching the TimeOffType class's name.
 */
namespace TelnoTor.Mobile.BusinessObjects.Constants
{
    public static class TechPortalClassesToSynс
    {
        public const string TimeOffType = "TimeOffType";
    }
}
