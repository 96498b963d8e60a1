/*
 * Popups expose a read-only title string.
 */
namespace TelnoTor.Mobile.MelleMex.Pages.Modal
{
    public interface IPopupWithTitle
    {
        string PopupTitle { get; }
    }
}
