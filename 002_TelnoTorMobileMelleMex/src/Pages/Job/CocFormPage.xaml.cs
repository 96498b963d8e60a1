/*
 * Code-behind for a form page that copies each signature change into the bound view model as a
 * base64 image and runs field validators when Next or Submit is clicked. When a view model is
 * bound, the printed customer name is prefilled from the first contact. The signature handler is
 * attached in the constructor and detached in the finalizer.
 */
using System;
using System.Linq;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Pages.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CocFormPage : BaseJobPage
    {
        public CocFormPage()
        {
            InitializeComponent();
            Signature.ValueChanged += Signature_ValueChanged;
        }

        private void Next_Clicked(object sender, EventArgs e)
        {
            OutstandingInstallationChargesSwitchValidator.Validate();
            SurveySwitchValidator.Validate();
        }

        private void Submit_Clicked(object sender, EventArgs e)
        {
            CustomerPrintedNameValidator.Validate();
            CustomerSignatureValidator.Validate();
        }

        /// <summary>
        /// The view model is captured before the await, so the image goes to the view model that
        /// was bound when the change fired.
        /// </summary>
        private async void Signature_ValueChanged(object sender, EventArgs e)
        {
            if (BindingContext is CocFormViewModel vm)
            {
                vm.CustomerSignature = await Signature.GetSignatureImageAsBase64StringAsync();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is CocFormViewModel vm)
            {
                // A null form, null contacts or an empty list leaves the name as it is. Otherwise
                // the first contact overwrites it on every binding change.
                if (vm.CocForm?.Contacts?.Any() == true)
                {
                    vm.CocForm.CustomerNamePrinted = vm.CocForm.Contacts.First();
                }
            }
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the page, not when the page is closed.
        /// </summary>
        ~CocFormPage()
        {
            Signature.ValueChanged -= Signature_ValueChanged;
        }
    }
}
