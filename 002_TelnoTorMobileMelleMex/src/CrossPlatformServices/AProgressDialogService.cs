/*
 * Abstract contract for a platform progress indicator: Show, Update and Hide control a running
 * dialog, ShowSuccess and ShowError report results, and subclasses share a 2000 ms timeout
 * constant.
 */
namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    public abstract class AProgressDialogService
    {
        protected const int timeoutMs = 2000;

        public abstract void Show(string message);
        public abstract void Update(string message);
        public abstract void Hide();

        public abstract void ShowSuccess(string message);
        public abstract void ShowError(string message);
    }
}
