/*
 * Code-behind for a page that collects a customer's printed name and signature. Each signature
 * change is copied into the view model as a base64 string, Submit runs both field validators, and
 * a new CocSurveyViewModel binding context gets initial name and scale values.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelnoTor.Mobile.MelleMex.ViewModels.Job;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CocSurveyPage : BaseJobPage
	{
		public CocSurveyPage ()
		{
			// Signature exists only after InitializeComponent, so subscribing must follow it.
			InitializeComponent();

            Signature.ValueChanged += Signature_ValueChanged;
		}


		private void Submit_Clicked(object sender, EventArgs e)
		{
			CustomerPrintedNameValidator.Validate();
            CustomerSignatureValidator.Validate();
		}

        private async void Signature_ValueChanged(object sender, EventArgs e)
        {
            // Any other binding context leaves the signature unstored.
            if (BindingContext is CocSurveyViewModel viewModel)
            {
                viewModel.CustomerSignature = await Signature.GetSignatureImageAsBase64StringAsync();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            CocSurveyViewModel viewModel = BindingContext as CocSurveyViewModel;

            // A non-CocSurveyViewModel context yields null, so both initialisations are skipped.
            if (viewModel?.CustomerNames != null)
            {
                viewModel.CustomerPrintedName = viewModel.SetInitialCustomerPrintedName();
            }

            if (viewModel?.OnScaleList != null)
            {
                viewModel.OnScale = viewModel.SetInitialOnScale();
            }
        }

        ~CocSurveyPage()
        {
            Signature.ValueChanged -= Signature_ValueChanged; 
        }
    }
}
