using System.Threading.Tasks;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// A native dialog whose answer is true for positive, false for negative and null when it is
    /// dismissed without a button.
    /// </summary>
    public interface IPopupServiceEx
    {
        Task<bool?> ShowDialog(string title, string message, string positive, string negative);

        Task<bool?> ShowDialog(string message, string positive, string negative);

        Task<bool?> ShowDialogYesNo(string title, string message);
    }
}
