/*
 * Shows a job's details inside a pull-to-refresh view, and fades in a title for the required items
 * as the user scrolls past them. On first appearance the details view is built on a background
 * task with the page's binding context. It is then wired up, wrapped and added to the layout on
 * the main thread, with the view model's busy flag set around the work. Later appearances only
 * resubscribe, and disappearing unsubscribes. The _subscribed flag keeps the scroll handler from
 * being attached twice. Tapping the title scrolls the details back to the top.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TechJobPage : BaseJobPage
    {
        private JobDetailsView _jobDetailsView;
        /// <summary>
        /// True while OnJobDetailsViewScrolled is attached to _jobDetailsView.Scrolled; it is
        /// checked before adding or removing that handler.
        /// </summary>
        private bool _subscribed;

        public TechJobPage() : base()
        {
            InitializeComponent();
        }

        protected override void SetToolbarItems()
        {
            // The actions menu, as the job items page makes it.
            var actionsMenuItem = new ToolbarItem
            {
                Text = Texts.MainMenuConstsActions,
                Icon = ImageKeys.Actions.ThemizeImage()
            };
            // Binds against the page's binding context, so the command comes from the view model's
            // ShowActions.
            actionsMenuItem.SetBinding(MenuItem.CommandProperty, nameof(TechJobViewModel.ShowActions));
            ToolbarItems.Add(actionsMenuItem);
        }

        private Task AddJobDetailsViewAsync()
        {
            // The view is created and bound on a thread-pool thread; everything that touches the
            // live layout runs afterwards in the continuation, dispatched to the main thread.
            return Task.Run(() =>
            {
                ((BaseViewModel)BindingContext).IsBusy = true;
                _jobDetailsView = new JobDetailsView()
                {
                    BindingContext = BindingContext
                };
            }).ContinueWith((t, o) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Only a successful build adds the view; a faulted task's exception goes to
                    // ReportService, and IsBusy is cleared either way.
                    if (t.IsCompleted && !t.IsFaulted && !t.IsCanceled)
                    {
                        _jobDetailsView.Scrolled += OnJobDetailsViewScrolled;
                        // Setting the flag here stops a later SubscribeToEvents call from adding a
                        // second scroll handler.
                        _subscribed = true;

                        var refreshView = new RefreshView { RefreshColor = Color.Blue };
                        refreshView.SetBinding(RefreshView.CommandProperty, "RefreshCommand");
                        refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing", BindingMode.OneWay);
                        refreshView.Content = _jobDetailsView;

                        contentLayout.Children.Add(refreshView);
                        // Keeps the title drawn above the refresh view that was just added to the
                        // same layout.
                        contentLayout.RaiseChild(requiredItemsTitle);
                    }
                    else
                    {
                        ReportService.Report(t.Exception);
                    }
                    ((BaseViewModel)BindingContext).IsBusy = false;
                });
            }, TaskScheduler.Current);
        }

        private void OnJobDetailsViewScrolled(object sender, ScrolledEventArgs e)
        {
            // There is nothing to fade while the required items are hidden or none of them has
            // been laid out with a height.
            if (!_jobDetailsView.RequiredItems.IsVisible || !_jobDetailsView.RequiredItems.Children.Any(x => x.Height > 0))
            {
                return;
            }
            // Only the last child's height is halved. For example, with RequiredItems 400 high and
            // a last visible child 100 high, the fade starts at 350; a ScrollY of 375 then gives
            // an opacity of (375 - 350) / (400 - 350) = 0.5.
            double titleFadePos =
                _jobDetailsView.RequiredItems.Height - (_jobDetailsView.RequiredItems.Children.LastOrDefault(x => x.Height > 0)?.Height ?? 0) / 2;

            if (e.ScrollY < titleFadePos)
            {
                SetOpacity(0);
            }
            else if (e.ScrollY > titleFadePos && e.ScrollY < _jobDetailsView.RequiredItems.Height)
            {
                SetOpacity((e.ScrollY - titleFadePos)/ (_jobDetailsView.RequiredItems.Height - titleFadePos));
            }
            else
            {
                SetOpacity(1);
            }
        }

        private void SetOpacity(double opacity)
        {
            requiredItemsTitle.Opacity = opacity;
            // Below half opacity the title lets touches pass through, so its tap handler only
            // fires once the title is mostly visible.
            requiredItemsTitle.InputTransparent = opacity < 0.5;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Only the first appearance builds the view; it is kept for the page's lifetime, and
            // later appearances reuse it.
            if (_jobDetailsView == null)
            {
                await AddJobDetailsViewAsync();
            }
            else
            {
                SubscribeToEvents();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // UnsubscribeFromEvents tolerates a null view, so the page can disappear before the
            // first build has finished.
            UnsubscribeFromEvents();
        }

        private async void OnRequiredItemsTitleTapped(object sender, EventArgs e)
        {
            await _jobDetailsView.ScrollToAsync(0, 0, true);
        }

        private void SubscribeToEvents()
        {
            _jobDetailsView.SubscribeToEvents();
            // The details view's own subscriptions are renewed on every call; only the page's
            // scroll handler is guarded by the flag.
            if (_subscribed)
            {
                return;
            }

            _jobDetailsView.Scrolled += OnJobDetailsViewScrolled;
            _subscribed = true;
        }

        private void UnsubscribeFromEvents()
        {
            _jobDetailsView?.UnsubscribeFromEvents();
            if (!_subscribed || _jobDetailsView == null)
            {
                return;
            }

            _jobDetailsView.Scrolled -= OnJobDetailsViewScrolled;
            _subscribed = false;
        }
    }
}
