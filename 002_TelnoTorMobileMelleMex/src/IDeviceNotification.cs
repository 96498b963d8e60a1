namespace TelnoTor.Mobile.MelleMex
{
    /// <summary>
    /// Shows a message in the device's notification area.
    /// </summary>
    public interface IDeviceNotification
    {
        void SendNotification(string message);
    }
}
