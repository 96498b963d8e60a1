/*
 * A base view model that drives Xamarin.Forms navigation through the INavigation of the page held
 * in contentPage. Pages are built from view model types by ViewFactory and pushed, normally or
 * modally, through ExecuteNavigationTaskAsync, which drops repeated pushes using a
 * MultiTapProtector plus a busy flag that clears two seconds after the new page appears. Back
 * requests pass through GetIsBackButtonPressHandled: when the override is enabled and
 * GetBackButtonActionResult agrees, OnBackAsync either closes the current modal or pops a page,
 * then runs the matching close callback. Pops and stack clearing run on the main thread through
 * the essentials service and report exceptions to ReportService instead of throwing. contentPage
 * must be set before any push or close call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Pages;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels
{
    public class BaseNavigationViewModel
    {
        // Properties
        protected IXamarinEssentialsService EssentialsService => _containerProvider.Resolve<IXamarinEssentialsService>();

        /// <summary>
        /// The page whose Navigation every push and pop uses. PushPageAsync, PushModalPageAsync and
        /// OnModalPageClose dereference it without a null check.
        /// </summary>
        public Page contentPage { get; set; }

        /// <summary>
        /// Convenience method to determine if navigation stack is empty.
        /// If so, use with caution or circumvent BackAsync methods
        /// until you have a navigable target
        /// </summary>
        protected bool IsEmptyNavigationStack => contentPage?.Navigation?.NavigationStack?
            .Any() != true;

        /// <summary>
        /// Convenience method to determine if modal navigation stack is empty.
        /// If so, use with caution or circumvent CloseAsync methods
        /// until you have a navigable target
        /// </summary>
        protected bool IsEmptyModalNavigationStack => contentPage?.Navigation?.ModalStack?
            .Any() != true;

        protected readonly IContainerProvider _containerProvider;

        /// <summary>
        /// Convenience method to determine if a page is being pushed
        /// </summary>
        private bool _isPushingPage;

        /// <summary>
        /// Convenience method that disables the back button action override. This can be overridden in any class
        /// that derives from this base VM
        /// </summary>
        public bool IsBackButtonOverrideEnabled { get; set; } = true;

        protected MultiTapProtector _navigationProtector = new MultiTapProtector();

        // Constructor
        protected BaseNavigationViewModel(IContainerProvider containerProvider = null)
        {
            // Falls back to the shared DependencyResolutionManager instance when no container is
            // passed.
            _containerProvider = containerProvider ?? DependencyResolutionManager.Instance;
        }

        // Virtual Methods
        protected virtual void OnPageClose(string actionName, object[] args)
        {
            var closablePage = contentPage as IClosablePage;

            // A closable page's own non-null OnClose wins. Otherwise the current app view model is
            // asked for an action by name. When neither yields one, nothing runs.
            var onCloseAction = closablePage?.OnClose ??
                                App.CurrentViewModel?.GetOnClosePageAction(actionName, null);

            onCloseAction?.Invoke(args);
        }

        /// <summary>
        /// The modal close callback lives on the BaseNavigationPage that wraps contentPage, so it
        /// is taken from the parent. Any other parent type is skipped silently.
        /// </summary>
        protected virtual void OnModalPageClose(object[] args)
        {
            (contentPage.Parent as BaseNavigationPage)?.OnClose?.Invoke(args);
        }

        // Create Page
        public static Page CreatePage<TViewModelType>() where TViewModelType : BaseViewModel, new()
        {
            return ViewFactory.CreatePage(typeof(TViewModelType), null);
        }

        public static Page CreatePage<TViewModelType>(params object[] args) where TViewModelType : BaseViewModel
        {
            return ViewFactory.CreatePage<TViewModelType>(args);
        }

        public static Page CreatePage<TViewModelType>(Action<object[]> onClose, params object[] args)
            where TViewModelType : BaseViewModel
        {
            // The view model is built from args first, and the page is then created around it with
            // onClose attached.
            return ViewFactory.CreatePage(ViewFactory.CreateViewModel(typeof(TViewModelType), args), onClose);
        }

        // Push Page
        public async void PushPage(Page page)
        {
            // A fire-and-forget wrapper for callers that cannot await. ConfigureAwait(true)
            // resumes on the captured context.
            await PushPageAsync(page).ConfigureAwait(true);
        }

        protected Task PushPageAsync(Page page)
        {
            return PushPageAsync(contentPage.Navigation, page);
        }

        protected async Task PushPageAsync(INavigation navigation, Page page)
        {
            await ExecuteNavigationTaskAsync(navigation, page, false);
        }

        public Task PushModalPageAsync(Page page)
        {
            return ExecuteNavigationTaskAsync(contentPage.Navigation, page, true);
        }

        public Task PushModalPageAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            return PushModalPageAsync(ViewFactory.CreatePage<TViewModel>());
        }

        // Pop Page
        public Task PopAsync()
        {
            // An empty stack is a no-op, and failures are reported rather than rethrown, so the
            // returned task still completes normally.
            return InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    if (IsEmptyNavigationStack)
                    {
                        return;
                    }

                    await contentPage.Navigation.PopAsync().ConfigureAwait(true);
                    
                }
                catch (Exception e)
                {
                    ReportService.Report(e);
                }
            });
        }

        // Pop Modal
        public Task PopModalAsync()
        {
            return InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    if (IsEmptyModalNavigationStack)
                    {
                        return;
                    }

                    await contentPage.Navigation.PopModalAsync().ConfigureAwait(true);

                }
                catch (Exception e)
                {
                    ReportService.Report(e);
                }
            });
        }

        // Clear Navigation Stack
        public void ClearNavigationStack()
        {
            // Removes the bottom page one at a time until IsEmptyNavigationStack reports empty.
            // Queued on the main thread and not awaited.
            InvokeOnMainThread(() =>
            {
                try
                {
                    var navigation = contentPage?.Navigation;
                    while (!IsEmptyNavigationStack)
                    {
                        var page = navigation.NavigationStack.FirstOrDefault();
                        if (page != null)
                        {
                            navigation.RemovePage(page);
                        }
                    }
                }
                catch (Exception e)
                {
                    ReportService.Report(e);
                }
            });
        }

        public void ShowViewModel<TViewModelType>(params object[] args) where TViewModelType : BaseViewModel
        {
            // Pushes without awaiting; see PushPage.
            PushPage(CreatePage<TViewModelType>(args));
        }

        public async void ShowViewModel<TViewModelType>(INavigation navigation) where TViewModelType : BaseViewModel, new()
        {
            await PushPageAsync(navigation, CreatePage<TViewModelType>()).ConfigureAwait(true);
        }

        public Task ShowViewModelAsync<TViewModelType>() where TViewModelType : BaseViewModel, new()
        {
            return PushPageAsync(CreatePage<TViewModelType>());
        }

        public Task ShowViewModelAsync<TViewModelType>(params object[] args) where TViewModelType : BaseViewModel
        {
            return PushPageAsync(CreatePage<TViewModelType>(args));
        }

        public Task ShowViewModelAsync<TViewModelType>(Action<object[]> onClose, params object[] args) where TViewModelType : BaseViewModel
        {
            return PushPageAsync(CreatePage<TViewModelType>(onClose, args));
        }

        public Task ShowViewModelAsync(BaseViewModel viewModel)
        {
            return PushPageAsync(ViewFactory.CreatePage(viewModel, null));
        }

        public Task ShowModalViewModelAsync<TViewModelType>() where TViewModelType : BaseViewModel, new()
        {
            return PushModalPageAsync<TViewModelType>();
        }

        public Task ShowModalViewModelAsync<TViewModelType>(params object[] args) where TViewModelType : BaseViewModel
        {
            return PushModalPageAsync(CreatePage<TViewModelType>(args));
        }

        public Task ShowModalNavViewModelAsync<TViewModelType>(Action<object[]> onClose, params object[] args)
            where TViewModelType : BaseViewModel
        {
            // Defaults invokeOnManualClose to false.
            return ShowModalNavViewModelAsync<TViewModelType>(onClose, false, args);
        }

        public Task ShowModalNavViewModelAsync<TViewModelType>(Action<object[]> onClose, bool invokeOnManualClose,
            params object[] args) where TViewModelType : BaseViewModel
        {
            // Wraps the page in a ModalNavigationPage that carries onClose and the flag, so the
            // modal gets its own navigation stack.
            return PushModalPageAsync(new ModalNavigationPage(CreatePage<TViewModelType>(args), onClose, invokeOnManualClose));
        }

        public Task ShowNonClosableModalNavViewModelAsync<TViewModelType>(Action<object[]> onClose, params object[] args)
            where TViewModelType : BaseViewModel
        {
            return PushModalPageAsync(new ModalNonClosableNavigationPage(CreatePage<TViewModelType>(args), onClose));
        }

        // Back Navigation
        protected async Task<bool> GetIsBackButtonPressHandled(string actionName,
            Func<string, object[], Task> onBack, params object[] args)
        {
            // This short-circuits: with the override disabled, GetBackButtonActionResult is never
            // called and false is returned. onBack runs only when the press counts as handled.
            var isBackHandled = IsBackButtonOverrideEnabled && await GetBackButtonActionResult(actionName, args);

            if (isBackHandled && onBack != null)
            {
                await onBack(actionName, args);
            }

            return isBackHandled;
        }

        public Task<bool> GetIsBackButtonPressHandled(string actionName, params object[] args)
        {
            // The public overload plugs in OnBackAsync as the action that actually navigates back.
            return GetIsBackButtonPressHandled(actionName, OnBackAsync, args);
        }

        protected virtual Task<bool> GetBackButtonActionResult(string actionName, params object[] args)
        {
            // By default every back press is handled. Derived classes override this to veto or
            // confirm it.
            return Task.FromResult(true);
        }

        // Back Async

        public virtual Task BackAsync()
        {
            // Binds null to actionName and passes an empty args array.
            return BackAsync(null);
        }

        /// <summary>
        /// Adapts BackAsync to the Action&lt;object[]&gt; shape used by onClose callbacks. The args
        /// are ignored and the task is not awaited.
        /// </summary>
        public Action<object[]> BackAction => async args => { await BackAsync(); };

        public virtual Task BackAsync(string actionName, params object[] args)
        {
            return GetIsBackButtonPressHandled(actionName, args);
        }

        private async Task OnBackAsync(string actionName, object[] args)
        {
            // Without both stacks there is nothing to navigate.
            if (contentPage?.Navigation?.ModalStack == null || contentPage?.Navigation?.NavigationStack == null)
            {
                return;
            }

            // Example: with a modal open and its stack holding one page, there is nothing to pop
            // inside it, so the whole modal closes. With two or more pages, or no modal, the top
            // page is popped instead.
            if (contentPage.Navigation.ModalStack.Any() && contentPage.Navigation.NavigationStack.Count < 2)
            {
                await CloseModalAsync(actionName, args);
            }
            else
            {
                await PopAsync();
                // Runs after the pop, and also when PopAsync skipped an empty stack.
                OnPageClose(actionName, args);
            }
        }


        // Close Async
        public virtual Task CloseModalAsync()
        {
            return CloseModalAsync(null);
        }

        public virtual async Task CloseModalAsync(string actionName, params object[] args)
        {
            await PopModalAsync();
            // The close callback fires only after the modal has been removed.
            OnModalPageClose(args);
        }

        // Back
        public void Back()
        {
            Back(null);
        }

        public void Back(string actionName, params object[] args)
        {
            // The handled result and the task are discarded.
            BackAsync(actionName, args);
        }

        // Push & Pop Page Convenience Methods
        private async Task ExecuteNavigationTaskAsync(INavigation navigation, Page page, bool isModal)
        {
            // An early exit before the protected call. The same check is repeated inside so it
            // reflects the state when the push actually starts.
            var pageType = page.GetType();
            if (IsNavigationBusy(pageType))
            {
                return;
            }

            await _navigationProtector.ExecuteAsync<object>(async o =>
            {
                if (IsNavigationBusy(pageType))
                {
                    return;
                }

                // Marks navigation busy until two seconds after the new page appears, so taps
                // during the transition are ignored. The handler is declared first as null so it
                // can unsubscribe itself.
                _isPushingPage = true;
                EventHandler onAppearing = null;
                onAppearing = async (s, args) =>
                {
                    // Because of ConfigureAwait(false), the flag may be reset off the main thread.
                    await Task.Delay(2000).ConfigureAwait(false);

                    _isPushingPage = false;
                    page.Appearing -= onAppearing;
                };

                try
                {
                    page.Appearing += onAppearing;

                    // The push itself must run on the main thread. isModal picks PushModalAsync or
                    // PushAsync.
                    await InvokeOnMainThreadAsync(() => isModal
                        ? navigation.PushModalAsync(page)
                        : navigation.PushAsync(page)).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    // Appearing may never fire after a failed push, so the flag and handler are
                    // reset here to avoid leaving navigation busy.
                    _isPushingPage = false;
                    page.Appearing -= onAppearing;
                    ReportService.Report(e);
                }
            }, null);

            bool IsNavigationBusy(Type nextPageType)
            {
                // A push still in progress blocks every other push, including one to HomePage.
                if (_isPushingPage) //Navigation is busy so we cannot push a page to it
                {
                    return true;
                }

                // The top of both the normal and the modal stack is compared with the new page's
                // type (a modal navigation page by the page it shows), so the same page cannot be
                // stacked twice in a row.
                if (navigation.NavigationStack.LastOrDefault()?.GetType() == nextPageType ||
                    Shown(navigation.ModalStack.LastOrDefault())?.GetType() == Shown(page).GetType())
                {
                    // Example: HomePage on top and HomePage pushed again returns false, so the
                    // push is allowed. Any other repeated type is treated as busy and dropped.
                    return nextPageType != typeof(HomePage);
                }

                return false;
            }

            // Unwraps a NavigationPage to the page it currently shows. Any other page is returned
            // unchanged.
            Page Shown(Page p) => (p as NavigationPage)?.CurrentPage ?? p;
        }

        protected Task InvokeOnMainThreadAsync(Func<Task> func)
        {
            // Marshals the function onto the main thread through the essentials service.
            return EssentialsService.InvokeOnMainThreadAsync(func);
        }

        protected void InvokeOnMainThread(Action action)
        {
            EssentialsService.InvokeOnMainThread(action);
        }
    }
}
