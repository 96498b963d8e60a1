/*
 * Shows the technician's jobs and may first interrupt with a reminder to approve the time card.
 * Both the appearing handler and the tab handler await ShouldApproveTimeCard first, and they load
 * the bound TechJobsViewModel only when it returns false. The reminder flag is kept in
 * ApplicationStateService, so the prompt appears only while that flag is unset.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels;
using TelnoTor.Mobile.MelleMex.ViewModels.TimeCard;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TechJobsPage : BaseJobPage
    {
        public TechJobsPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void SetPadding()
        {
            SetIosStatusBarPadding();
        }

        private async void TabLayout_OnTabSelected(object sender, TabSelectedArgs e)
        {
            if (await ShouldApproveTimeCard().ConfigureAwait(true))
            {
                return;
            }

            if (BindingContext is TechJobsViewModel viewModel)
            {
                // The selected tab index is converted into a date filter, so the order of the tabs
                // must match that helper's mapping.
                viewModel.LoadDataAsync(Helper.DateFilterTypeHelper.ConvertFromInt(e.SelectedTab));
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Here the check runs through Task.Run, while the tab handler awaits it directly with
            // ConfigureAwait(true).
            if (await Task.Run(ShouldApproveTimeCard))
            {
                return;
            }

            if (BindingContext is TechJobsViewModel viewModel)
            {
                viewModel.Refresh();
            }
        }

        private async Task<bool> ShouldApproveTimeCard()
        {
            if (!ApplicationStateService.IsTimeCardShouldApproveReminderShowed && ApplicationStateService.ShouldApproveTimeCard)
            {
                if (Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault(x => x is TabbedPage) is TabbedPage tabbed)
                {
                    // The flag is set before the delay and the dialog, so a call that arrives in
                    // the meantime does not show the prompt a second time.
                    ApplicationStateService.IsTimeCardShouldApproveReminderShowed = true;

                    await Task.Delay(500);
                    bool returnAnswer = await PopupService.ShowDialog(Texts.TechJobsTimeCardNotApproved, Texts.TechJobsTimeCardNotApprovedMessage, Texts.ButtonOkay, Texts.ButtonSkip);

                    // Choosing Skip returns false, and the caller goes on to load the jobs.
                    if (!returnAnswer)
                    {
                         return false;
                    }

                    await App.EssentialsService.InvokeOnMainThreadAsync(async () =>
                          {
                             // Switches to the second tab, then opens the time card detail for the
                             // previous pay period, or for today when no tech is set.
                             tabbed.CurrentPage = tabbed.Children[1];

                             if (App.CurrentViewModel is BaseNavigationViewModel baseView)
                             {
                               await baseView.ShowViewModelAsync<TimeCardDetailViewModel>(App.Tech?.PreviousPayPerid ?? System.DateTime.Today);
                             }
                          });

                    // The flag is read again after navigating, so the caller skips loading only
                    // while approval is still pending.
                    return ApplicationStateService.ShouldApproveTimeCard;
                }
            }

            return false;
        }
    }
}
