/*
 * Captures the customer signature for a job visit. Each change to the signature pad reads the
 * drawing as a Base64 image into the JobSignatureViewModel. When that view model becomes the
 * binding context, the page takes its back button setting and loads the saved signature.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TelnoTor.Mobile.MelleMex.ViewModels.Job;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobSignaturePage : BaseJobPage
    {
        public JobSignaturePage()
        {
            InitializeComponent();

            Signature.ValueChanged += Signature_ValueChanged;
        }

        private async void Signature_ValueChanged(object sender, EventArgs e)
        {
            // A change made before the view model is bound is dropped, since only that view model
            // receives the image.
            if (BindingContext is JobSignatureViewModel viewModel)
            {
                viewModel.CustomerSignature = await Signature.GetSignatureImageAsBase64StringAsync();
            }
        }

        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is JobSignatureViewModel viewModel)
            {
                NavigationPage.SetHasBackButton(this, viewModel.HasShowBackButton);
                // Redraws the points stored for this job and signature type.
                await viewModel.LoadSignature();
            }
        }

        ~JobSignaturePage()
        {
            Signature.ValueChanged -= Signature_ValueChanged;
        }
    }
}
