// Stand-in for Xamarin.Essentials (package Xamarin.Essentials): Permissions. The user of the device has
// granted the app the storage permissions it asks for.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Permissions
    {
        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();
        }

        public class StorageRead : BasePermission
        {
            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public override Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class StorageWrite : BasePermission
        {
            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public override Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }
    }

    /// <summary>
    /// Values as in the package the app compiles against.
    /// </summary>
    public enum PermissionStatus
    {
        Granted = 3
    }
}
