namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// Sent to the Android head to have it recreate its activity, which loads the app anew with the
    /// theme and language just chosen.
    /// </summary>
    public class RecreateAndroidActivityMessage
    {
    }
}
