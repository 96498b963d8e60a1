/*
 * Base view model for the screens in the notifications tab. It adds nothing to BaseViewModel.
 */
namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class NotificationsStateBaseViewModel : BaseViewModel
    {
    }
}
