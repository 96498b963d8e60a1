/*
 * Root tabbed page with one NavigationPage per tab, each wrapping a page built for a view model
 * type: jobs, time card, notifications and more. Demo users get no time card tab. Badge counters
 * raised by the BadgesService singleton become tab badge text. Those handlers are attached in the
 * constructor, re-attached whenever the parent changes, and detached in the finalizer. When the
 * selected tab changes, the view model of the top page in that tab's stack is asked to load. The
 * hardware back button is always consumed here.
 */
using System;
using System.Linq;
using Plugin.Badge.Abstractions;
using static TelnoTor.Mobile.MelleMex.Configuration;
using TelnoTor.Mobile.MelleMex.Effects;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.TimeCard;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    internal class HomePage : TabbedPage
    {
        private readonly NavigationPage _techJobNavPage;
        private readonly NavigationPage _timeCardNavPage;
        private readonly NavigationPage _notificationNavPage;
        private readonly NavigationPage _moreNavPage;

        public HomePage()
        {
            // Hides this page's own back button and bar inside any outer navigation page; each tab
            // shows its own bar instead.
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            SetupTabBar();

            //tab list
            _techJobNavPage = this.CreateNavPage<TechJobsViewModel>(ImageKeys.Jobs, Texts.HomePageJobs);
            // Built even for demo users, since UpdateTitleColorByTheme and the badge handler refer
            // to it.
            _timeCardNavPage =
                this.CreateNavPage<TimeCardMenuViewModel>(ImageKeys.TimeCard, Texts.HomePageTimeCard);
            _notificationNavPage =
                this.CreateNavPage<JobsNotificationsViewModel>(ImageKeys.Notifications, Texts.HomePageNotifications);
            _moreNavPage = this.CreateNavPage<MoreViewModel>(ImageKeys.More, Texts.HomePageMore);

            Children.Add(_techJobNavPage);
            // Child order sets tab order: jobs, time card (not for demo users), notifications,
            // more.
            if (!ClientOptions.IsDemoUser)
            {
                Children.Add(_timeCardNavPage);
            }

            Children.Add(_notificationNavPage);
            Children.Add(_moreNavPage);

            UpdateTitleColorByTheme();
            UpdateTabBarBackgroundColor();


            // Not awaited, so the constructor carries on without waiting for the reminder.
            AppointmentHelper.RemindAboutUpcomingAppointmentAsync();

            BadgesService.Instance.MoreTabBadgeCounterChanged += OnChangeMoreTabBadgeCounter;
            BadgesService.Instance.NotificationBadgesCounterChanged += OnChangeNotificationBadgeCounter;

            //hide timer for demo user
            if (!ClientOptions.IsDemoUser)
            {
                BadgesService.Instance.TimeRecordBadgesCounterChanged += OnChangeTimeCardBadgeCounter;
            }
        }

        /// <summary>
        /// Removes all three handlers, including the time card one, which is never attached for
        /// demo users.
        /// </summary>
        ~HomePage()
        {
            BadgesService.Instance.MoreTabBadgeCounterChanged -= OnChangeMoreTabBadgeCounter;
            BadgesService.Instance.NotificationBadgesCounterChanged -= OnChangeNotificationBadgeCounter;
            BadgesService.Instance.TimeRecordBadgesCounterChanged -= OnChangeTimeCardBadgeCounter;
        }

        /// <summary>
        /// Badge handlers stay attached only while the page has a parent, so a detached page can be collected.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();

            // Detaching first keeps repeated parent changes from attaching the same handler twice.
            BadgesService.Instance.MoreTabBadgeCounterChanged -= OnChangeMoreTabBadgeCounter;
            BadgesService.Instance.NotificationBadgesCounterChanged -= OnChangeNotificationBadgeCounter;
            BadgesService.Instance.TimeRecordBadgesCounterChanged -= OnChangeTimeCardBadgeCounter;

            // With no parent, the handlers stay detached.
            if (Parent == null) return;

            BadgesService.Instance.MoreTabBadgeCounterChanged += OnChangeMoreTabBadgeCounter;
            BadgesService.Instance.NotificationBadgesCounterChanged += OnChangeNotificationBadgeCounter;
            if (!ClientOptions.IsDemoUser)
            {
                BadgesService.Instance.TimeRecordBadgesCounterChanged += OnChangeTimeCardBadgeCounter;
            }
        }

        /// <summary>
        /// async void, so a failure in either await can't be caught by the caller. Both view model
        /// lookups read the top page of the newly selected tab's stack. The second lookup runs
        /// after the load completes, so it sees any page pushed during loading.
        /// </summary>
        protected override async void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            //fetch and show job if available
            var lastPageVm = this.LastPageBindingContext() as ITabRootViewModel;
            // Only root view models that implement ITabRootViewModel are asked to load.
            if (lastPageVm != null)
            {
                await lastPageVm.OnPageLoadAsync();
            }

            //Job page counter refresh
            var jobVm = this.LastPageBindingContext() as TechJobViewModel;

            if (jobVm != null)
            {
                await jobVm.RefreshClearedRequiredVariablesAsync();
            }
        }

        /// <summary>
        /// Gets last pages binding context. If context was not found returns null
        /// </summary>
        private object LastPageBindingContext()
        {
            // Null if there is no current page or navigation, or if the stack is empty.
            return this.CurrentPage?.Navigation?.NavigationStack?.LastOrDefault()
                ?.BindingContext;
        }

        protected override bool OnBackButtonPressed()
        {
            Page page = null;
            if (this.CurrentPage is NavigationPage navPage)
            {
                //We only want to change the behavior of back on the main page
                //otherwise let the page stack continue to go back how it wully
                if (navPage.StackDepth == 1) return true;
                
                // If the current child is not a NavigationPage, page stays null and no view model
                // is notified.
                page = navPage.CurrentPage;
            }

            // send back event to vm
            if (page?.BindingContext is BaseViewModel vm)
            {
                // The view model gets the page type first; only if it declines is
                // GetIsBackButtonPressHandled called as a fallback.
                if (!vm.HandleBackButton(page.GetType()))
                    vm.GetIsBackButtonPressHandled(null);
            }

            //since we keep Nav page hidden so return true always.
            return true;
        }

        private void UpdateTitleColorByTheme()
        {
            var titleColor = AppStyles.ColorSet.LabelPrimaryDark;
            _techJobNavPage.BarTextColor = titleColor;
            _timeCardNavPage.BarTextColor = titleColor;
            _notificationNavPage.BarTextColor = titleColor;
            _moreNavPage.BarTextColor = titleColor;
        }

        private void UpdateTabBarBackgroundColor()
        {
            BarBackgroundColor = AppStyles.ColorSet.MainSecondaryColor;
        }

        private void SetupTabBar()
        {
            // These bar placement and colour settings apply only on Android.
            var androidPlatform = this.On<Xamarin.Forms.PlatformConfiguration.Android>();

            var selectedItemColor = AppStyles.ColorSet.BlueLight;
            var itemColor = AppStyles.ColorSet.LightTextColor;

            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetToolbarPlacement(androidPlatform,
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom);
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetBarSelectedItemColor(androidPlatform, selectedItemColor);
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetBarItemColor(androidPlatform, itemColor);
            Effects.Add(new NoShiftEffect());
        }

        private NavigationPage CreateNavPage<T>(string imageUrl, string title) where T : BaseViewModel
        {
            // Wrapping each page in its own NavigationPage gives every tab a separate back stack.
            return new NavigationPage(BaseNavigationViewModel.CreatePage<T>())
            {
                IconImageSource = ImageSource.FromFile(imageUrl),
                Title = title,
                BarBackgroundColor = AppStyles.ColorSet.MainSecondaryColor
            };
        }

        private void OnChangeNotificationBadgeCounter(object sender, int count)
        {
            // Positive counts show as text and anything else clears the badge; for example, 3
            // gives "3" and 0 gives an empty string.
            var counterText = count > 0 ? count.ToString() : string.Empty;

            // The badge change is posted to the main thread, so the event can be raised from any
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The badge is set on the tab's root page, not on the NavigationPage wrapper.
                TabBadge.SetBadgeText(_notificationNavPage.RootPage, counterText);
            });
        }

        private void OnChangeTimeCardBadgeCounter(object sender, int count)
        {
            var counterText = count > 0 ? count.ToString() : string.Empty;

            Device.BeginInvokeOnMainThread(() =>
            {
                // This handler is attached only for non-demo users, who have a time card tab.
                TabBadge.SetBadgeText(_timeCardNavPage.RootPage, counterText);
            });
        }

        private void OnChangeMoreTabBadgeCounter(object sender, int count)
        {
            var counterText = count > 0 ? count.ToString() : string.Empty;

            Device.BeginInvokeOnMainThread(() =>
            {
                TabBadge.SetBadgeText(_moreNavPage.RootPage, counterText);
            });
        }
    }
}
