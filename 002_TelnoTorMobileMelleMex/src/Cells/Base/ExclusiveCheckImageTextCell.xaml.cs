/*
 * Check cell for single-choice lists. The image's opacity follows the item's Selected flag, and a
 * tap asks the parent view model to make this cell's item the selected one.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExclusiveCheckImageTextCell : BaseCheckImageTextCell, IParentContextViewCell
	{
		public static BindableProperty ParentBindingContextProperty =
			BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(ParentContextViewCell));

		public object ParentBindingContext
		{
			get { return GetValue(ParentBindingContextProperty); }
			set
			{
				if (Equals(ParentBindingContext, value)) return;
				SetValue(ParentBindingContextProperty, value);
				OnPropertyChanged(nameof(ParentBindingContext));
			}
		}

		public ExclusiveCheckImageTextCell()
		{
			InitializeComponent();
			ImageView.SetBinding(VisualElement.OpacityProperty, new Binding(
				"Selected", BindingMode.TwoWay, AppStyles.GetConverter("cnvBoolToOpacity")));
		}

		protected override void OnTapped()
		{
			base.OnTapped();
			// The pattern match skips the update when the parent context is null or is not an
			// IItemSelectableViewModel; the item passed is this cell's own BindingContext.
			if (ParentBindingContext is IItemSelectableViewModel viewModel) viewModel.UpdateSelectedItem(BindingContext);
		}
	}
}
