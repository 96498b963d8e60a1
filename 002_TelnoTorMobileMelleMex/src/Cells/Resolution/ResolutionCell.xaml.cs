using TelnoTor.Mobile.MelleMex.Cells.Base;
using TelnoTor.Mobile.MelleMex.ViewModels.JobStatus;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Resolution
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResolutionCell : ParentContextViewCell
    {
        public ResolutionCell() => InitializeComponent();

        protected override void OnTapped()
        {
            base.OnTapped();

            // The checkbox is input-transparent, so tapping the cell toggles it here; the two-way
            // binding writes the new value to IsSelected.
            checkbox.IsChecked = !checkbox.IsChecked;

            // Must follow the toggle so IsValid sees the new selection.
            if (ParentBindingContext is StatusResolutionsViewModel statusResolutionViewModel)
                // I need to notify the parent context that the happenings around this propert have changed
                // Binding does not do that for me
                statusResolutionViewModel.NotifyPropertyChanged(nameof(StatusResolutionsViewModel.IsValid));
        }
    }
}
