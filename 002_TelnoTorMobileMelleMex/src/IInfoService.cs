using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex
{
    /// <summary>
    /// Device and app details that only the platform project can read. Sizes are in
    /// device-independent units.
    /// </summary>
    public interface IInfoService
    {
        string DeviceTypeOS { get; }

        string AppFullVersion { get; }

        int AppVersionCode { get; }

        float DeviceScreenDensity { get; }

        double DeviceScreenWidth { get; }

        double DeviceScreenHeight { get; }

        double DeviceStatusBarHeight { get; }

        string OsVersion { get; }

        string OsSdk { get; }

        /// <summary>
        /// Returns the device's own phone number, asking for the permission first; an empty string
        /// when it cannot be read.
        /// </summary>
        Task<string> GetDevicePhoneWithPermissionsAsync();

        bool IsPrintingServiceInstalled(string serviceName);

        bool IsPrintingServiceEnabled(string serviceName);
    }
}
