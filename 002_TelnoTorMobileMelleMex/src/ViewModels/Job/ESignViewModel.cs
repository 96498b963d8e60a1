/*
 * Fetches an e-signature link for the job from the job service as soon as the view model is built,
 * then either opens it in the device browser or shows an alert. The constructor starts the fetch
 * without awaiting it. A continuation that runs only on fault clears IsBusy and shows the
 * exception's base message.
 */
using System;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
	internal class ESignViewModel : JobStateBaseViewModel
	{
		#region Private fields

		private string _eSignFormUrl;

		#endregion

		#region Public properties

		public string ESignFormUrl
		{
			get => _eSignFormUrl;
			set
			{
				if (string.Equals(_eSignFormUrl ,value, StringComparison.Ordinal))
				{
					return;
				}

				_eSignFormUrl = value;
				NotifyPropertyChanged();
			}
		}

		#endregion

		#region constructors

		/// <inheritdoc />
		public ESignViewModel(TechJobModel job)
		{
			IsBusy = true;
			
			techJob = job;
			GEtEsignLink().ContinueWith(t =>
			{
				IsBusy = false;
				Device.BeginInvokeOnMainThread(async () =>
				{
					await PopupService.ShowAlert(t.Exception?.GetBaseException().Message);
				});
			}, TaskContinuationOptions.OnlyOnFaulted);
		}

		#endregion

		#region private methods

		private async Task GEtEsignLink()
		{
			var jobSrv = DependencyResolutionManager.Resolve<IJobServiceClient>();
			// A null job sends job number 0. Because of ConfigureAwait(false) the rest may run off
			// the UI thread, so every UI update below goes through BeginInvokeOnMainThread.
			string link = await jobSrv.GetSalesPilotEsignatureLinkByJob(techJob?.JobNo??0).ConfigureAwait(false);

			// Strips every double quote, so a response wrapped in quotes becomes bare text before
			// the checks below.
			link = link?.Replace("\"", "");
			if (string.IsNullOrEmpty(link))
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					await PopupService.ShowAlert(string.Format("Contract for the job # {0} can not be signed at this time", techJob?.JobNo));
				});
			}
			else if(link.StartsWith("http"))
			{
				var uri = new Uri(link);
				Device.BeginInvokeOnMainThread(() =>
				{
					ESignFormUrl = link;
					Device.OpenUri(uri);
				});
			}
			else
			{
				// Any other non-empty reply, one not starting with "http", is shown to the user as
				// the alert text itself.
				Device.BeginInvokeOnMainThread(async () =>
				{
					await PopupService.ShowAlert(link);
				});
			}

			// Reached only on success; a fault skips this line and is handled by the constructor's
			// continuation.
			IsBusy = false;
		}
		#endregion
	}
}
