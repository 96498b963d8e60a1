/*
 * Loads the zone template for the job's system and drives two buttons: one tests the zones and one
 * generates an AP number. The setters for Zones and IsBusy both raise changes for CanTestZones and
 * CanGenerateApNo, so the button states follow loading and busy state. The constructor starts
 * GetZones without awaiting it, and GetZones catches its own exceptions. Testing colours the
 * zones; generation is allowed only when every zone has colour 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
	internal class GenerateApNoViewModel : JobStateBaseViewModel
	{
		private ObservableCollection<ZoneTemplateItemColored> _zones;

		public ObservableCollection<ZoneTemplateItemColored> Zones
		{
			get => _zones;
			set
			{
				// Reads the current value through the getter, which returns the backing field.
				if (Equals(Zones, value))
				{
					return;
				}

				_zones = value;
				NotifyPropertyChanged(nameof(CanTestZones));
				NotifyPropertyChanged(nameof(CanGenerateApNo));
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Needs at least one loaded zone and no work in progress.
		/// </summary>
		public bool CanTestZones => !IsBusy && Zones != null && Zones.Any();

		public bool CanGenerateApNo
		{
			get
			{
				if (IsBusy || Zones == null) return false;

				// All returns true for an empty collection, so a loaded but empty Zones enables
				// this button.
				return Zones.All(x => x.Color == 1);
			}
		}

		public override bool IsBusy
		{
			get { return base.IsBusy; }
			set
			{
				// Both buttons are disabled while busy, so each change of it is raised for them.
				base.IsBusy = value;
				NotifyPropertyChanged(nameof(CanTestZones));
				NotifyPropertyChanged(nameof(CanGenerateApNo));
			}
		}

		private ICommand _testZonesCommand;

		public ICommand TestZonesCommand
		{
			get => _testZonesCommand;
			private set
			{
				if (Equals(_testZonesCommand, value))
				{
					return;
				}

				_testZonesCommand = value;
				NotifyPropertyChanged();
			}
		}

		private ICommand _generateApNoCommand;

		public ICommand GenerateApNoCommand
		{
			get => _generateApNoCommand;
			private set
			{
				if (Equals(_generateApNoCommand, value))
				{
					return;
				}

				_generateApNoCommand = value;
				NotifyPropertyChanged();
			}
		}

		public GenerateApNoViewModel(TechJobModel job)
		{
			techJob = job;
			GetZones();

			InitCommands();
		}

		private void InitCommands()
		{
			TestZonesCommand = GetThrottledCommand(async () =>
			{
				IsBusy = true;
				// The first three zones in collection order count as having received a signal.
				// Example: with zones A, B, C and D, zones A, B and C get colour 2 and zone D gets
				// colour 1.
				var receivedSignal = Zones.Select(x => x.ZoneId).Take(3).ToList();

				foreach (var zone in Zones)
				{
					zone.Color = receivedSignal.Contains(zone.ZoneId) ? 2 : 1;
				}
				IsBusy = false;

				Zones.NotifyCollectionChanged();

				if (receivedSignal.Any())
				{
					await PopupService.ShowErrorAlert("Some of the zones didn't receive a signal. Please review them and re-test");
				}
				else
				{
					await PopupService.ShowErrorAlert("All zones received a signal. You can generate AP #");
				}
			});

			GenerateApNoCommand = GetThrottledCommand(async () =>
			{
				string dummyAp = "345738546886";
				await PopupService.ShowAlert("AP #" + dummyAp + " was successfully generated");
			});
		}

		private async Task GetZones()
		{
			IsBusy = true;

			try
			{
				var systemsSrv = new SystemsServiceClient();

				// Zones are loaded only for a positive SiteNo; otherwise Zones stays null and both
				// buttons stay disabled. A missing systemNo is sent as -1.
				if (techJob.SiteNo > 0)
				{
					Zones = new ObservableCollection<ZoneTemplateItemColored>(AutoMapper.Map<List<ZoneTemplateItemColored>>(await systemsSrv.GetZoneTemplateForSystemAsync(techJob.systemNo ?? -1)));
				}
			}
			catch (Exception ex)
			{
				// Clears the busy state before the alert is shown. The finally block then clears
				// it again on every path.
				IsBusy = false;
				await PopupService.ShowErrorAlert(ex.Message);
			}
			finally
			{
				IsBusy = false;
			}
		}
	}
}
