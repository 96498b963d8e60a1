using System;
using System.Collections.Concurrent;
using System.Linq;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Pages.Base;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.CrossPlatformServices
{
    /// <summary>
    /// Maps each view model type to the page that shows it. Lookup is by view model, so one page
    /// type may serve several view models. View models are built through
    /// DependencyResolutionManager with the arguments given.
    /// </summary>
    public static class ViewFactory
    {
        private static readonly ConcurrentDictionary<Type, Type> PageTypes = new ConcurrentDictionary<Type, Type>();

        /// <summary>
        /// The last page created of each page type.
        /// </summary>
        public static PageCache Cache { get; } = new PageCache();

        /// <summary>
        /// A second registration of the same view model replaces the page type of the first.
        /// </summary>
        public static void Register<TPage, TViewModel>() where TPage : Page where TViewModel : BaseViewModel
        {
            PageTypes[typeof(TViewModel)] = typeof(TPage);
        }

        public static bool TypeIsRegistered(Type viewModelType)
        {
            return PageTypes.ContainsKey(viewModelType);
        }

        public static Page CreatePage<TViewModel>(params object[] args) where TViewModel : BaseViewModel
        {
            return CreatePage(typeof(TViewModel), args);
        }

        public static Page CreatePage(Type viewModelType, params object[] args)
        {
            return CreatePage(CreateViewModel(viewModelType, args), null);
        }

        /// <summary>
        /// Builds the page registered for the view model's type, binds it to the view model and
        /// hands onClose to a closable page.
        /// </summary>
        public static Page CreatePage(BaseViewModel viewModel, Action<object[]> onClose)
        {
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));

            if (!PageTypes.TryGetValue(viewModel.GetType(), out var pageType))
                throw new InvalidOperationException($"No page is registered for {viewModel.GetType().Name}");

            var page = (Page)Activator.CreateInstance(pageType);

            viewModel.contentPage = page;
            page.BindingContext = viewModel;

            if (onClose != null && page is IClosablePage closablePage)
            {
                closablePage.OnClose = onClose;
            }

            Cache.Set(pageType, page);

            return page;
        }

        /// <summary>
        /// A view model opened without an argument gets its constructor that takes none, where it
        /// has one; a null argument reaches its parameter as null. A view model that takes
        /// arguments when shown (IInitializable) is started with the others without waiting.
        /// </summary>
        public static BaseViewModel CreateViewModel(Type viewModelType, params object[] args)
        {
            var arguments = args?.Where(a => a != null).ToArray();

            var viewModel = arguments?.Any() != true && viewModelType.GetConstructor(Type.EmptyTypes) != null
                ? (BaseViewModel)Activator.CreateInstance(viewModelType)
                : (BaseViewModel)DependencyResolutionManager.Resolve(viewModelType, args ?? new object[0]);

            if (viewModel is IInitializable initializable)
            {
                _ = initializable.InitializeAsync(arguments ?? new object[0]);
            }

            return viewModel;
        }

        public class PageCache
        {
            private readonly ConcurrentDictionary<Type, WeakReference<Page>> _pages = new ConcurrentDictionary<Type, WeakReference<Page>>();

            /// <summary>
            /// Null when no page of this type was created or it has been collected.
            /// </summary>
            public Page TryGetValue(Type pageType)
            {
                return _pages.TryGetValue(pageType, out var reference) && reference.TryGetTarget(out var page)
                    ? page
                    : null;
            }

            internal void Set(Type pageType, Page page)
            {
                _pages[pageType] = new WeakReference<Page>(page);
            }
        }
    }
}
