// Stand-in for Rg.Plugins.Popup (package Rg.Plugins.Popup): a real popup stack. A pushed page gets its
// appearing and is laid out over the main page; a removed page gets its disappearing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : IPopupNavigation
    {
        static readonly Lazy<IPopupNavigation> instance = new Lazy<IPopupNavigation>(() => new PopupNavigation());

        public static IPopupNavigation Instance => instance.Value;

        readonly List<PopupPage> stack = new List<PopupPage>();

        public ReadOnlyCollection<PopupPage> PopupStack => stack.ToList().AsReadOnly();

        /// <summary>
        /// The animate argument is ignored: the page appears at once. Rg.Plugins.Popup plays the
        /// page's animation unless animate is false.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (stack.Contains(page))
                throw new InvalidOperationException("The page has been pushed already");

            stack.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();

            var mainPage = Application.Current?.MainPage;
            if (mainPage != null && mainPage.Width > 0 && mainPage.Height > 0)
                page.Layout(new Rectangle(0, 0, mainPage.Width, mainPage.Height));

            return Task.CompletedTask;
        }

        public Task PopAllAsync(bool animate = true)
        {
            foreach (var page in stack.AsEnumerable().Reverse().ToList())
                Remove(page);
            return Task.CompletedTask;
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (!stack.Contains(page))
                throw new InvalidOperationException("The page is not in the popup stack");

            Remove(page);
            return Task.CompletedTask;
        }

        void Remove(PopupPage page)
        {
            stack.Remove(page);
            page.SendDisappearing();
            page.Parent = null;
        }
    }
}
