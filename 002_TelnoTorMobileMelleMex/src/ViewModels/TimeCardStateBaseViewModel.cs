/*
 * Base for the time card tab's screens. It sends the tab root to the time card menu and holds an
 * IsCancelable flag that raises a change notice.
 */
using TelnoTor.Mobile.MelleMex.ViewModels.TimeCard;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    internal class TimeCardStateBaseViewModel : BaseViewModel
    {
        public override async void GoToTabRoot()
        {
            // The menu is awaited before the navigation stack is cleared.
            await ShowViewModelAsync<TimeCardMenuViewModel>();
            ClearNavigationStack();
        }

        private bool _isCancelable;
        public virtual bool IsCancelable
        {
            get => _isCancelable;
            set
            {
                if (_isCancelable == value)
                    return;

                _isCancelable = value;
                NotifyPropertyChanged(nameof(IsCancelable));
            }
        }
    }
}
