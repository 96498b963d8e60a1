/*
 * Code-behind for a payment entry page that sets up its entry controls, adds a Next toolbar item
 * bound to the view model's NextCommand, and calls the view model's Disconnect when the page
 * disappears.
 */
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddPaymentPage : BaseJobPage
	{
		public AddPaymentPage()
		{
			this.InitializeComponent();

			ccMonthText.SetStyleWithClass(StyleKeys.FixedTitleEntryControlStyle);
			ccYearText.SetStyleWithClass(StyleKeys.FixedTitleEntryControlStyle);

			// The price formatting behaviour and the select-all effect are attached to the amount
			// field's Control property rather than to the amount field itself.
			amount.Control.Behaviors.Add(new Behaviors.TextPriceFormatEntryBehavior());
			amount.Control.Effects.Add(new Effects.SelectAllOnFocusEffect());
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			// The type test skips the Disconnect call when the binding context is null or is not
			// an AddPaymentViewModel.
			if (BindingContext is AddPaymentViewModel viewModel)
			{
				viewModel.Disconnect();
			}
		}

		private void ClearDateButton_Clicked(object sender, System.EventArgs e)
		{
			ccYearText.Text = null;
			ccMonthText.Text = null;
		}

		protected override void SetToolbarItems()
		{
			var nextButton = new ToolbarItem
			{
				Text = Texts.ButtonNext
			};
			// The binding path is a name, so the command is looked up on the page's BindingContext
			// when that context is set.
			nextButton.SetBinding(MenuItem.CommandProperty, nameof(AddPaymentViewModel.NextCommand));

			ToolbarItems.Add(nextButton);

			base.SetToolbarItems();
		}
	}
}
