/*
 * Asks the platform permission service for camera access and then storage access, in that order.
 */
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class HomeViewModel : BaseViewModel
    {
        public void RequestPermissions()
        {
            var userPermissionService = DependencyService.Get<IUserPermissionService>();

            userPermissionService.RequestCameraPermissions();
            userPermissionService.RequestStoragePermissions();
        }
    }
}
