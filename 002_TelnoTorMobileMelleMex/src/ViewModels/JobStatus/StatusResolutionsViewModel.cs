/*
 * Lets the technician choose resolutions for a job and save the choice. GetRemoteData copies the
 * job's selected resolutions and the resolution catalog from the event history service into local
 * storage, and it refreshes MDN upgrade offers. GetLocalData then reads the list back from
 * storage, removes catalog entries whose ids match upgrade offers, marks the stored selections and
 * sorts by description. Saving writes the selection locally, posts the ids as one comma-joined
 * string and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

#pragma warning disable CS0164
#pragma warning disable CS0169
#pragma warning disable CS0414

namespace TelnoTor.Mobile.MelleMex.ViewModels.JobStatus
{
	internal class StatusResolutionsViewModel : JobStateBaseViewModel
	{
		private readonly IEventHistoryServiceClient _eventHistoryService;
		private readonly IMdn3GManager _mdn3GManager;
		private readonly IPostDataServiceClient _postDataService;
		/// <summary>
		/// This is a snapshot of the stored selection taken at load. It stays null until
		/// GetLocalData runs, which keeps IsValid false.
		/// </summary>
		private List<SelectedJobResolutionModel> _selectedJobResolutionsOriginal;
		private List<JobResolutionUiModel> resolutions;
		private ICommand saveResolutionsCommand;

		public StatusResolutionsViewModel(TechJobModel job)
		{
			techJob = job;
			_eventHistoryService = DependencyResolutionManager.Resolve<IEventHistoryServiceClient>();
			_mdn3GManager = DependencyResolutionManager.Resolve<IMdn3GManager>();
			_postDataService = DependencyResolutionManager.Resolve<IPostDataServiceClient>();
			// The save button's CanExecute reads IsValid, which is not observed automatically.
			// ChangeSaveButtonStateIfNeeded re-queries it, but only when the returned command is a
			// Command, because of the `as` cast.
			SaveResolutionsCommand = GetThrottledCommand(SaveResolutionAsync, () => IsValid);
			GetSyncedData();
		}

		public override bool IsValid => CheckIsValidResolutions();

		public List<JobResolutionUiModel> Resolutions
		{
			get => resolutions;
			set
			{
				if (Equals(Resolutions, value))
				{
					return;
				}

				resolutions = value;
				// Both of these values are computed from the list, so bound views must re-read
				// them.
				NotifyPropertyChanged(nameof(IsValid));
				NotifyPropertyChanged(nameof(ShouldStartSyncProgress));
				NotifyPropertyChanged(nameof(Resolutions));
			}
		}

		public ICommand SaveResolutionsCommand
		{
			get => saveResolutionsCommand;
			set
			{
				if (Equals(saveResolutionsCommand, value))
				{
					return;
				}

				saveResolutionsCommand = value;
				NotifyPropertyChanged(nameof(SaveResolutionsCommand));
			}
		}

		public void ChangeSaveButtonStateIfNeeded()
		{
			MainThread.BeginInvokeOnMainThread(() => (SaveResolutionsCommand as Command)?.ChangeCanExecute());
		}

		private async Task SaveResolutionAsync()
		{
			try
			{
				InvokeOnMainThread(() => IsBusy = true);
				// The save runs off the UI thread. After ConfigureAwait(false) the code may
				// continue on a pool thread, so IsBusy and BackAsync are marshalled back to the
				// main thread.
				await Task.Run(SaveResolutionDataAsync).ConfigureAwait(false);

				// Back navigation happens only if the save did not throw. On failure the page
				// stays open and the error is reported.
				await InvokeOnMainThreadAsync(BackAsync);
			}
			catch (Exception e)
			{
				ReportService.Report(e);
			}
			finally
			{
				InvokeOnMainThread(() => IsBusy = false);
			}
		}

		protected override bool ShouldStartSyncProgress => Resolutions?.Any() == true;

		protected override async Task GetLocalData(params object[] arg)
		{
			var mdnUpgradeOffers = await _mdn3GManager.GetLocalMdnUpgradeOffersAsync().ConfigureAwait(false);
			var mdnUpgradeOffersIds = mdnUpgradeOffers.Select(x => x.ResId);
			var resolutions = await StorageClient.Get<JobResolutionModel>().ConfigureAwait(false);
			// Stored selection ids are trimmed, but catalog ids are not. For example, a stored "
			// R1 " marks a catalog "R1" but would not mark a catalog "R1 ".
			if (mdnUpgradeOffersIds.Any())
			{
				resolutions = resolutions.Where(x => !mdnUpgradeOffersIds.Contains(x.jobres_id)).ToList();
			}

			var selectedItems = await StorageClient.GetSelectedJobResolutionByJobNoAsync(techJob.JobNo, empNo)
				.ConfigureAwait(false);
			_selectedJobResolutionsOriginal = selectedItems;
			foreach (var selected in _selectedJobResolutionsOriginal)
			{
				var item = resolutions.FirstOrDefault(el => el.jobres_id == selected.jobres_id.Trim());
				if (item != null)
				{
					item.IsSelected = true;
				}
			}

			var resolutionUI = AutoMapper.Map<List<JobResolutionUiModel>>(resolutions.OrderBy(el => el.descr));

			// The assignment runs on the main thread because the setter raises bound property
			// changes.
			InvokeOnMainThread(() => { Resolutions = resolutionUI; });
			ChangeSaveButtonStateIfNeeded();
		}

		protected override async Task GetRemoteData(params object[] arg)
		{
			var selectedItems =
				await _eventHistoryService.GetSelectedJobResolutions(techJob.JobNo, empNo)
					.ConfigureAwait(false);
			await StorageClient.SaveAll(selectedItems, techJob.JobNo, techJob.EmpNo);
			var resolutionsResponse = await _eventHistoryService.GetResolutions().ConfigureAwait(false);
			// A failed catalog response leaves the previously stored catalog in place for
			// GetLocalData.
			if (resolutionsResponse.Success)
			{
				await StorageClient.SaveAll(resolutionsResponse.Response).ConfigureAwait(false);
			}

			await _mdn3GManager.GetRemoteMdnUpgradeOffersAsync();
		}

		private bool CheckIsValidResolutions()
		{
			if (Resolutions == null || _selectedJobResolutionsOriginal == null)
			{
				return false;
			}

			var originalSelectedIds = _selectedJobResolutionsOriginal.Select(x => x.jobres_id?.Trim());
			var selectedItemsIds = Resolutions.Where(x => x.IsSelected).Select(x => x.jobres_id?.Trim());
			var hashSet = new HashSet<string>(originalSelectedIds);
			// The symmetric difference lists ids present in only one of the two sets. Original
			// {A,B} and selected {B,C} give {A,C}, so the selection is valid. Original {A} and
			// selected none give {A}, so clearing everything can be saved. Original {A} and
			// selected {A} give an empty set, but the check is still true because something is
			// selected. Only an empty original with nothing selected yields false.
			hashSet.SymmetricExceptWith(selectedItemsIds);

			return hashSet.Any() || selectedItemsIds.Any();
		}

		private async Task SaveResolutionDataAsync()
		{
			var selectedItems = Resolutions.Where(el => el.IsSelected).ToList();
			var itemsToBeSaved = selectedItems.Select(x => new SelectedJobResolutionModel
			{
				jobres_id = x.jobres_id, descr = x.descr, EmpNo = techJob.EmpNo, JobNo = techJob.JobNo
			});
			await StorageClient.SaveAll(itemsToBeSaved, techJob.JobNo, techJob.EmpNo).ConfigureAwait(false);

			var model = new JobResolutionLocal
			{
				JobNo = techJob.JobNo,
				seqNo = techJob.seqNo,
				resolution = string.Join(",", selectedItems.Select(x => x.jobres_id))
			};

			await _postDataService.PostObjectTask(model,
				PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification).ConfigureAwait(false);
		}
	}
}
