using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TelnoTor.Mobile.MelleMex.Helpers
{
    /// <summary>
    /// Helper to request permissions for specific setting - like storage
    /// </summary>
    public static class CrossPermissionHelper
    {
        /// <summary>
        /// Request permissions if necessary (first run), or check type of permissions already allowed
        /// </summary>
        /// <returns><see cref="bool"/>; true if all necessary storage permissions allowed</returns>
        public static Task<bool> GetIsStoragePermissionAlreadyAllowedAsync()
        {
            // Both read and write must be granted for this to return true.
            return GetPermissionWithRequestAsync(new Permissions.BasePermission[]
            {
                new Permissions.StorageRead(),
                new Permissions.StorageWrite()
            });
        }

        /// <summary>
        /// Wrapping function for checking permission - if not allowed, try request permission
        /// </summary>
        /// <param name="permissionsToCheck"><see cref="Xamarin.Essentials.Permissions.BasePermission">Permissions</see> to be checked</param>
        /// <returns><see cref="bool"/>; true if permission allowed, false if not</returns>
        private static Task<bool> GetPermissionWithRequestAsync(Permissions.BasePermission[] permissionsToCheck) => MainThread.InvokeOnMainThreadAsync(async () =>
        {
            try
            {
                // for every types of permission
                foreach (var permission in permissionsToCheck)
                {
                    // check permission allowed with required access
                    var status = await permission.CheckStatusAsync();
                    // else
                    if (status != PermissionStatus.Granted)
                    {
                        // request permission
                        status = await permission.RequestAsync();
                        // if not allowed, return false
                        if (status != PermissionStatus.Granted)
                            return false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is reported and treated as not granted.
                ReportService.Report(ex);
                return false;
            }

            return true;
        });
    }
}
