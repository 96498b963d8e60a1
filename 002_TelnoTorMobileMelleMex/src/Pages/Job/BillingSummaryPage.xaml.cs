using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillingSummaryPage : BaseJobPage
    {
        public BillingSummaryPage() => InitializeComponent();

        /// <summary>
        /// Payments added or changed while this page was hidden are loaded when it comes back.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext is BillingSummaryViewModel viewModel)
            {
                await viewModel.LoadDataIfScheduled();
            }
        }
    }
}
