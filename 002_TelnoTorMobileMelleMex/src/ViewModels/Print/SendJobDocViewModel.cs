/*
 * Prepares a job document for emailing as a variant of the send-receipt screen. The constructor
 * loads the document image from its file path as base64 and falls back to the document's stored
 * content string when the file or folder is missing. The send command records the checked
 * addresses on the email object and opens an image preview with it. Close actions from the add and
 * edit email pages update the address list.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
	internal class SendJobDocViewModel : SendReceiptViewModel
	{
		ICommand _sendEmailCommand;
		EmailForJobDocLocal _email;

		public SendJobDocViewModel(TechJobModel job, EmailForJobDocLocal body) : base(job)
		{
			techJob = job;

			_email = body;

			IsServiceReceiptTemplateVisible = false;

			try
			{
				_email.ImageBytes = FileHelper.GetBase64String(_email.ImagePath);
			}
			catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
			{
				// Only missing-file and missing-folder errors fall back here; any other exception
				// leaves the constructor.
				_email.ImageBytes = body?.Document?.Model?.DocContentString;
			}
		}

		public override string Title => Texts.SendPackingSlips;

		public override ICommand SendEmailCommand => _sendEmailCommand ?? (_sendEmailCommand = GetThrottledCommand(ShowPreview));

		protected override string DefaultEmailSelectionExplanation => Texts.SendPackingSlipsSelectEmails;

		async void ShowPreview()
		{
			try
			{
				IsBusy = true;

				var choice = Emails.Where(el => el.IsChecked).ToList();
				// With nothing checked the method returns; finally still clears IsBusy, and no
				// preview opens.
				if (!choice.Any()) return;

				// Two checked addresses A and B are stored as "A,B".
				_email.Emails = string.Join(",", choice.Select(el => el.Email));

				await ShowViewModelAsync<ImagePreviewViewModel>(techJob, _email);
			}
			catch (Exception x)
			{
				ReportService.Report(x);
			}
			finally
			{
				IsBusy = false;
			}
		}

		public override Action<object[]> GetOnClosePageAction(string actionName, TechJobModel job)
		{
			Action<object[]> action;

			switch (actionName)
			{
				case "Add New Email":
					action = (args) =>
					{
						Emails.Add(args?.FirstOrDefault() as EmailForReceipt);
						RefreshView();
					};
					break;

				// Only raises a change for Emails, so the bound list re-reads it; nothing is added
				// or removed.
				case "Edit Email":
					action = (args) =>
					{
						NotifyPropertyChanged(nameof(Emails));
					};
					break;
				default:
					action = base.GetOnClosePageAction(actionName, job);
					break;
			}

			return action;
		}
	}
}
