namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// Asks the user for device permissions. The calls do not wait for the answer.
    /// </summary>
    public interface IUserPermissionService
    {
        void RequestCameraPermissions();

        void RequestStoragePermissions();
    }
}
