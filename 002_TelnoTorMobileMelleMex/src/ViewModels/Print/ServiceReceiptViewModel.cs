/*
 * Shows a job's service receipt as a PDF for a chosen template and sends it by email. GetLocalData
 * does nothing, so ReportUri is filled only by GetRemoteData, which requests the report for the
 * job, the report type and the template name. The send command asks for confirmation, posts an
 * email request with every address passed to the constructor and then pops the receipt pages from
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Pages.Job;
using TelnoTor.Mobile.MelleMex.Pages.Print;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
	internal class ServiceReceiptViewModel : JobStateBaseViewModel
	{
		readonly ServiceReceiptTemplate _serviceReceiptTemplateType;
		ICommand _sendEmailCommand;
		/// <summary>
		/// Every address in this collection is sent; nothing here filters by a checked state.
		/// </summary>
		readonly ICollection<EmailForReceipt> _emails;

		string reportUri;
		public string ReportUri
		{
			get => reportUri;
			set
			{
				if (string.Equals(reportUri, value, StringComparison.Ordinal)) return;
				reportUri = value;
				NotifyPropertyChanged();
			}
		}

		public string Title { get; } = Texts.JobDetailsServiceReceipt;

		public ServiceReceiptViewModel(TechJobModel job, ICollection<EmailForReceipt> emails, ServiceReceiptTemplate serviceReceiptTemplateType)
		{
			techJob = job;

			_emails = emails;

			_serviceReceiptTemplateType = serviceReceiptTemplateType;

			GetSyncedData();
		}

		protected override bool ShouldStartSyncProgress => false;

		protected override Task GetLocalData(params object[] arg)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// The receipt of the chosen template, kept as a file for the page's PDF view.
		/// </summary>
		protected override async Task GetRemoteData(params object[] arg)
		{
			var uri = await FileHelper.GetPdfSsrsReport(techJob.JobNo, ReportType, _serviceReceiptTemplateType.ToString()).ConfigureAwait(false);
			// After ConfigureAwait(false) the continuation may run off the UI thread, so the bound
			// property is set on the main thread.
			InvokeOnMainThread(() => ReportUri = uri);
		}

		public ICommand SendEmailCommand => _sendEmailCommand ?? (_sendEmailCommand = GetThrottledCommand(async () =>
		{
			// Declining returns before IsBusy is set, so nothing is posted.
			if (!await PopupService.ShowDialog(Texts.SendReceiptSendTitile, Texts.SendReceiptSendToSelectedEmails, Texts.ButtonSend, Texts.ButtonNo)) return;

			try
			{
				IsBusy = true;

				var model = new EmailForReceiptLocal
				{
					JobNo = techJob.JobNo,
					ReportType = ReportType,
					ReportMode = _serviceReceiptTemplateType,
					Emails = string.Join(",", _emails.Select(el => el.Email)), // send All emails for receipt
				};

				await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(model, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification);

				// The loop runs one more time than the stack has pages. Each pass re-reads
				// App.CurrentPage and pops it without animation only if it is a ServiceReceiptPage
				// or SendReceiptPage. For a stack ending in SendReceiptPage then
				// ServiceReceiptPage, both are popped and the remaining passes do nothing.
				for (int i = App.CurrentPage.Navigation.NavigationStack.Count(); i >= 0; i--)
				{
					var page = App.CurrentPage;
					if (page is ServiceReceiptPage || page is SendReceiptPage)
					{
						await page.Navigation.PopAsync(false);
					}
				}
			}
			catch (Exception x)
			{
				ReportService.Report(x);
			}
			finally
			{
				IsBusy = false;
			}
		}));
	}
}
