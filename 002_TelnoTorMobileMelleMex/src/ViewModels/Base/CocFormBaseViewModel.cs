/*
 * Holds one job's COC form record together with the customer names and the decoded signature image
 * that views bind to. Setting the form also raises a change for IsCocSubmitted, which is derived
 * from it. The submit button text and whether the work order summary section is shown both follow
 * from the job's customer type and the client configuration. Derived view models call
 * SetSubmittedCustomerSignature to turn a stored signature into an image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Base
{
	public class CocFormBaseViewModel : JobStateBaseViewModel
	{
		CocFormSqlModel cocForm;
		List<string> customerNames;
		ImageSource submittedCustomerSignature;

		public CocFormBaseViewModel(IContainerProvider containerProvider) : base(containerProvider)
		{
		}

		public CocFormSqlModel CocForm
		{
			get => cocForm;
			set
			{
				if (Equals(cocForm, value))
					return;

				cocForm = value;
				// IsCocSubmitted has no setter of its own, so it is raised here to keep bindings
				// on it in step with the new form.
				NotifyPropertyChanged(nameof(IsCocSubmitted));
				NotifyPropertyChanged(nameof(CocForm));
			}
		}

		public List<string> CustomerNames
		{
			get => customerNames;
			set
			{
				if (Equals(CustomerNames, value))
					return;

				customerNames = value;
				NotifyPropertyChanged(nameof(CustomerNames));
			}
		}

		public bool IsCocSubmitted => CocForm?.IsSubmitted ?? false;

		public bool IsResidentialCustomer => techJob?.IsResidentialCustomer ?? false;

		/// <summary>
		/// Both the residential flag and the client option must be true; a null techJob counts as
		/// not residential.
		/// </summary>
		public bool IsWorkOrderSummarySectionEnabled => IsResidentialCustomer && Configuration.ClientOptions.IsWorkOrderSummaryEnabled;

		/// <summary>
		/// With the summary section enabled, the button shows the Next text rather than Submit.
		/// </summary>
		public string SubmitButtonText => IsWorkOrderSummarySectionEnabled ? Texts.ButtonNext : Texts.ButtonSubmit;

		public ImageSource SubmittedCustomerSignature
		{
			get => submittedCustomerSignature;
			set
			{
				if (Equals(submittedCustomerSignature, value))
					return;

				submittedCustomerSignature = value;
				NotifyPropertyChanged(nameof(SubmittedCustomerSignature));
			}
		}

		/// <summary>
		/// With no stored printed name, returns the first customer name, or null for an empty list.
		/// Otherwise it returns the matching list entry, or else the stored name itself, so a
		/// stored "X" that is not in the list still comes back as "X".
		/// </summary>
		public string SetInitialCustomerPrintedName()
		{
			if (string.IsNullOrWhiteSpace(CocForm?.CustomerNamePrinted))
				return CustomerNames.FirstOrDefault();

			return CustomerNames.FirstOrDefault(c => c == CocForm.CustomerNamePrinted) ?? CocForm.CustomerNamePrinted;
		}

		protected void SetSubmittedCustomerSignature(CocFormSqlModel cocForm)
		{
			// Only a submitted form with a non-empty signature value is decoded.
			if (cocForm?.IsSubmitted != true || string.IsNullOrEmpty(cocForm.CustomerSignatureValue))
				return;

			try
			{
				var imageData = Convert.FromBase64String(cocForm.CustomerSignatureValue);

				var stream = new MemoryStream(imageData);
				var signature = ImageSource.FromStream(() => stream);
				// The property raises a binding change, so it is set on the main thread.
				InvokeOnMainThread(() => SubmittedCustomerSignature = signature);
			}
			catch (Exception ex)
			{
				// Malformed base64 makes FromBase64String throw; the error is reported and the
				// previous signature is left in place.
				ReportService.Report(ex);
			}
		}
}
}
