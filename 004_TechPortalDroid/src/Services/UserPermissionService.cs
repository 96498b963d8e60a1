/*
 * Dependency service that asks for camera and storage permissions on the current activity. Each
 * request method first checks the current grant state and does nothing if every permission is
 * already granted. If Android wants a rationale, an alert is shown first, and the request is made
 * only after the user taps OK. Otherwise the permissions are requested directly.
 */
using System;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Resources;
using TechPortal.Droid.Helpers;
using Activity = Android.App.Activity;
using String = System.String;

[assembly: Xamarin.Forms.Dependency(typeof(TechPortal.Droid.Services.UserPermissionService))]
namespace TechPortal.Droid.Services
{
    public class UserPermissionService : IUserPermissionService
    {
        private Activity CurrentActivity => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        #region Camera

        /// <summary>
        /// Request code passed with the camera request, so the result callback can tell it apart
        /// from the storage request, which uses 2.
        /// </summary>
        private static readonly int REQUEST_CAMERA = 1;

        private static String[] PERMISSIONS_CAMERA =
        {
            Android.Manifest.Permission.Camera,
        };

        public void RequestCameraPermissions()
        {
            GetCameraPerm();
        }

        private void GetCameraPerm()
        {
            if (!PermissionsUtil.VerifyPermissions(PERMISSIONS_CAMERA))
            {
                // The alert offers only OK, whose action makes the request. Dismissing the alert
                // another way means no request is made.
                if (PermissionsUtil.ShouldShowRequestPermissionRationale(PERMISSIONS_CAMERA))
                    AlertHelper.ShowAlert(NotificationMessages.DefaultPopupTitle,
                        "Some permissions are required for ability to send images",
                        () => ActivityCompat.RequestPermissions(CurrentActivity, PERMISSIONS_CAMERA,
                            REQUEST_CAMERA));
                else
                    ActivityCompat.RequestPermissions(CurrentActivity, PERMISSIONS_CAMERA, REQUEST_CAMERA);
            }
        }
        #endregion

        #region Storage

        private static readonly int REQUEST_STORAGE = 2;

        private static String[] PERMISSIONS_STORAGE =
        {
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage
        };

        public void RequestStoragePermissions()
        {
            GetStoragePerm();
        }

        private void GetStoragePerm()
        {
            // A request is made if either of the two storage permissions is missing. For example,
            // read granted and write denied still leads to a request for both.
            if (!PermissionsUtil.VerifyPermissions(PERMISSIONS_STORAGE))
            {
                if (PermissionsUtil.ShouldShowRequestPermissionRationale(PERMISSIONS_STORAGE))
                    AlertHelper.ShowAlert(NotificationMessages.DefaultPopupTitle, Texts.SomePermissionsAreRequiredToSendFiles,
                        () => ActivityCompat.RequestPermissions(CurrentActivity, PERMISSIONS_STORAGE, REQUEST_STORAGE));
                else
                    ActivityCompat.RequestPermissions(CurrentActivity, PERMISSIONS_STORAGE, REQUEST_STORAGE);
            }
        }

        #endregion
    }
}
