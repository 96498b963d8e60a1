namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// Sent, where the activity is not recreated, once the resources of the theme just chosen are
    /// loaded.
    /// </summary>
    public class ApplyThemeMessage
    {
    }
}
