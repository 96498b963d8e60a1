/*
 * Fetches the device phone number through the IInfoService registered with the Xamarin
 * DependencyService, passes it to an optional callback and returns it; any exception is reported
 * and becomes an empty string.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Helper
{
    public static class DevicePhoneHelper
    {
        public static async Task<string> GetDevicePhoneWithPermissionsAsync(Action<string> onPhoneGrantedAction = null)
        {
            try
            {

                var infoService = DependencyService.Get<IInfoService>();
                // ConfigureAwait(false) means the callback below may run on a thread-pool thread
                // instead of the caller's context.
                var result = await infoService.GetDevicePhoneWithPermissionsAsync().ConfigureAwait(false);
                onPhoneGrantedAction?.Invoke(result);
                return result;
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }

            return string.Empty;
        }
    }
}
