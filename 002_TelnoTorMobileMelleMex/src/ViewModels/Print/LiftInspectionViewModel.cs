/*
 * Collects a lift inspection for a job: header fields plus a list of question rows, which must all
 * pass validation before the form counts as valid. Init fills the header either from the job or
 * from an existing LiftInspectionDto, then builds the rows from that DTO's questions and routes
 * each row's change events back here. IsValid combines the header checks with every row's IsValid,
 * and the setters raise it again whenever one of their inputs changes. SubmitCommand copies rows
 * and header back into the DTO by property name, posts it, stores a JSON copy in the local
 * database and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Newtonsoft.Json;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.Local;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
	class LiftInspectionViewModel : JobStateBaseViewModel
	{
		ILiftInspectionManager _liftInspectionManager;

		/// <summary>
		/// The DTO being edited. Init creates or adopts it, and SubmitCommand writes all values
		/// back into it before posting.
		/// </summary>
		LiftInspectionDto liftInspection;

		public LiftInspectionDto LiftInspection
		{
			get => liftInspection;
			set
			{
				if (Equals(liftInspection, value)) return;
				liftInspection = value;

				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Starts at today's date, so a new inspection is dated today without user input.
		/// </summary>
		DateTime inspectionDate = DateTime.Today;

		public DateTime InspectionDate
		{
			get => inspectionDate;
			set
			{
				if (DateTime.Equals(inspectionDate, value)) return;

				inspectionDate = value;
				// Header setters that feed headerIsValid also raise IsValid, so anything bound to
				// overall validity re-evaluates whenever one of these fields changes.
				NotifyPropertyChanged(nameof(headerIsValid));
				NotifyPropertyChanged(nameof(IsValid));
				NotifyPropertyChanged();
			}
		}

		string aerialLiftId = string.Empty;

		public string AerialLiftId
		{
			get => aerialLiftId;
			set
			{
				if (string.Equals(aerialLiftId, value, StringComparison.Ordinal)) return;

				aerialLiftId = value;
				NotifyPropertyChanged(nameof(headerIsValid));
				NotifyPropertyChanged(nameof(IsValid));
				NotifyPropertyChanged();
			}
		}



		string siteName = string.Empty;

		public string SiteName
		{
			get => siteName;
			set
			{
				if (string.Equals(siteName, value, StringComparison.Ordinal)) return;

				siteName = value;
				NotifyPropertyChanged(nameof(headerIsValid));
				NotifyPropertyChanged(nameof(IsValid));
				NotifyPropertyChanged();
			}
		}



		string operatorName = string.Empty;

		public string OperatorName
		{
			get => operatorName;
			set
			{
				if (string.Equals(operatorName, value, StringComparison.Ordinal)) return;

				operatorName = value;
				NotifyPropertyChanged(nameof(headerIsValid));
				NotifyPropertyChanged(nameof(IsValid));
				NotifyPropertyChanged();
			}
		}



		string department = string.Empty;

		public string Department
		{
			get => department;
			set
			{
				if (string.Equals(department, value, StringComparison.Ordinal)) return;

				department = value;
				NotifyPropertyChanged(nameof(headerIsValid));
				NotifyPropertyChanged(nameof(IsValid));
				NotifyPropertyChanged();
			}
		}



		string liftType = string.Empty;

		public string LiftType
		{
			get => liftType;
			set
			{
				if (string.Equals(liftType, value, StringComparison.Ordinal)) return;

				liftType = value;
				NotifyPropertyChanged(nameof(headerIsValid));
				NotifyPropertyChanged(nameof(IsValid));
				NotifyPropertyChanged();
			}
		}



		/// <summary>
		/// Comments is not part of headerIsValid, so its setter raises only its own change.
		/// </summary>
		string comments = string.Empty;

		public string Comments
		{
			get => comments;
			set
			{
				if (string.Equals(comments, value, StringComparison.Ordinal)) return;

				comments = value;
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Fixed choices for the Department and LiftType pickers.
		/// </summary>
		List<string> departments = new List<string> { "Installation", "Service", "Inspection" };

		public List<string> Departments
		{
			get => departments;
			set
			{
				if (Equals(Departments, value)) return;

				departments = value;
				NotifyPropertyChanged();
			}
		}

		List<string> liftTypes = new List<string> { "Articulating Boom", "Man Lift", "Scissor Lift", "Other" };

		public List<string> LiftTypes
		{
			get => liftTypes;
			set
			{
				if (Equals(LiftTypes, value)) return;

				liftTypes = value;
				NotifyPropertyChanged();
			}
		}

		List<InspectionRow> inspections = new List<InspectionRow>();

		/// <summary>
		/// Gets or sets a list of inspections and rows for the lift inspection.
		/// </summary>
		public List<InspectionRow> Inspections
		{
			get => inspections;
			set
			{
				if (Equals(Inspections, value)) return;

				inspections = value;
                
				// Replacing the list changes which rows are checked, so the combined validity is
				// raised as well.
				NotifyPropertyChanged(nameof(AllRowsAreValid));
				NotifyPropertyChanged(nameof(IsValid));
				NotifyPropertyChanged();
			}
		}

		bool pickersVisible;
		public bool PickersVisible
		{
			get => pickersVisible;
			set
			{
				if (pickersVisible == value) return;

				pickersVisible = value;
				NotifyPropertyChanged();
			}
		}

		/// <summary>
		/// Every constructor goes through Init; with no job, a new DTO gets job number and sequence
		/// 0 and an empty site name.
		/// </summary>
		public LiftInspectionViewModel()
		{
			Init(null);
		}

		public LiftInspectionViewModel(TechJobModel job)
		{
			Init(job);
		}

		public LiftInspectionViewModel(TechJobModel job, LiftInspectionDto liftInspection = null)
		{
			Init(job, liftInspection);
		}

		/// <summary>
		/// Gets the drop down for the Lift Inspection page. 
		/// </summary>
		public List<string> Variants => PickerItemsConstants.LiftInspectionRadioGroupItems;

		void Init(TechJobModel job, LiftInspectionDto liftInspection = null)
		{
			try
			{
				IsBusy = true;

				this.techJob = job;
				_liftInspectionManager = new LiftInspectionManager();

				// Set before the DTO branch so that a new DTO takes the job's site name; an
				// existing DTO overwrites it below with its own SiteName.
				SiteName = job?.Sitename ?? string.Empty;

				if (liftInspection is null)
				{
					// The date is stored as a culture short-date string ("d"), the same format
					// SubmitCommand writes and the TryParse below reads back.
					LiftInspection = new LiftInspectionDto
					{
						DateofInspection = DateTime.Today.ToString("d"),
						SiteName = SiteName ?? string.Empty,
						JobNo = job?.JobNo ?? 0,
						JobSeqNo = job?.seqNo ?? 0
					};
				}
				else
				{
					LiftInspection = liftInspection;

					// If the stored string does not parse, InspectionDate keeps its default of
					// today and the problem is only tracked.
					if (DateTime.TryParse(LiftInspection.DateofInspection, out var parsedDate))
					{
						InspectionDate = parsedDate;
					}
					else
					{
						ReportService.Track($"LiftInspection.DateofInspection is in wrong format {LiftInspection.DateofInspection} at Lift Inspection View Model, line: 91, jobNo - {techJob.JobNo}");
					}

					// Each assignment goes through the property setter, so validation
					// notifications fire as the header is restored.
					OperatorName = LiftInspection.OperatorName;
					AerialLiftId = LiftInspection.AerialLiftId;
					LiftType = LiftInspection.LiftType;
					SiteName = LiftInspection.SiteName;
					Department = LiftInspection.Department;
					Comments = LiftInspection.Comments;
				}

				// Rows are built in a temporary list and assigned once, so Inspections raises one
				// change for the complete set; InspectionRowChanged is handed to FromQuestionsList
				// as the rows' change handler.
				var tmpList = new List<InspectionRow>();
				tmpList.FromQuestionsList(PickerItemsConstants.GetQuestions(LiftInspection), InspectionRowChanged);

				PickersVisible = true;
				Inspections = tmpList;
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Only a row's IsValid change matters here; it is relayed as a change of this view model's
		/// IsValid.
		/// </summary>
		void InspectionRowChanged(object s, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(InspectionRow.IsValid))
			{
				NotifyPropertyChanged(nameof(IsValid));
			}
		}

		#region IValidation
		/// <summary>
		/// Returns true if both the LiftInspectionDto and all Rows in that Inspection are valid.
		/// </summary>
		public override bool IsValid => headerIsValid && AllRowsAreValid;

		/// <summary>
		/// An empty row list counts as valid, since All returns true when there are no elements.
		/// </summary>
		bool AllRowsAreValid => Inspections.All(el => el.IsValid);

		/// <summary>
		/// Every header text must be non-blank; the date check fails only for DateTime.MinValue,
		/// because the field starts at today.
		/// </summary>
		bool headerIsValid => !string.IsNullOrWhiteSpace(LiftType)
			&& !string.IsNullOrWhiteSpace(Department)
			&& !string.IsNullOrWhiteSpace(OperatorName)
			&& !string.IsNullOrWhiteSpace(AerialLiftId)
			&& !string.IsNullOrWhiteSpace(SiteName)
			&& InspectionDate > DateTime.MinValue;
		#endregion

		public ICommand SubmitCommand => GetThrottledCommand(async () =>
		{
			try
			{
				IsBusy = true;
				//pack all inspection rows to appropriate properties
				var typeInfo = LiftInspection.GetType().GetTypeInfo();
				// DeclaredProperties covers only properties declared on the DTO's own type, not
				// inherited ones. Each string property takes the Value of the row whose Code
				// equals its name, or an empty string when no row matches.
				foreach (var propInfo in typeInfo.DeclaredProperties)
				{
					var el = Inspections.FirstOrDefault(i => i.Code == propInfo.Name);

					if (propInfo.PropertyType == typeof(string))
					{
						propInfo.SetValue(this.LiftInspection, el?.Value ?? string.Empty);
					}
				}

				//set the comments of the "Other" rows
				foreach (var otherType in Inspections.Where(i => !string.IsNullOrEmpty(i.Code) && i.Code.Contains("Other")))
				{
					if (!string.IsNullOrWhiteSpace(otherType.OtherComments))
					{
						// The target property is the row code plus "Comment", so a row coded
						// "Other" writes "OtherComment". The null-conditional skips codes with no
						// such property, and a blank comment leaves whatever value the first pass
						// set.
						typeInfo.GetDeclaredProperty(otherType.Code + "Comment")?.SetValue(this.LiftInspection, otherType.OtherComments);
					}
				}

				//pack fields that are not rows
				LiftInspection.DateofInspection = InspectionDate.ToString("d");
				// The header fields are written after the reflection pass because that pass sets
				// every string property without a matching row to an empty string, which would
				// otherwise erase them.
				LiftInspection.OperatorName = OperatorName;
				LiftInspection.AerialLiftId = AerialLiftId;
				LiftInspection.LiftType = LiftType;
				LiftInspection.SiteName = SiteName;
				LiftInspection.Department = Department;
				LiftInspection.Comments = Comments;

				// JobNo falls back to 0 when there is no job.
				var liftInspectionLocal = new LiftInspectionLocal
				{
					Model = LiftInspection,
					JobNo = techJob?.JobNo ?? 0,
				};

				await DependencyResolutionManager.Resolve<IPostDataServiceClient>().PostObjectTask(liftInspectionLocal, PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification);

				// The local record links to the posted object through liftInspectionLocal.Id,
				// takes its name from the lift type and keeps the whole DTO as JSON in
				// FormContent.
				LiftInspectionDocSqlModel liftInspectionPostModel = new LiftInspectionDocSqlModel()
				{
					ChangeDate = DateTime.Now,
					JobNo = techJob.JobNo,
					JobSeqNo = (int)techJob.seqNo,
					Name = LiftInspection.LiftType,
					ChangeUser = App.empNo,
					RelatedLiftInspectionId = liftInspectionLocal.Id,
					FormContent = JsonConvert.SerializeObject(LiftInspection),
				};

				await _liftInspectionManager.SaveLiftInspectionDocToLocalDb(liftInspectionPostModel);

				// Navigation back happens only when both the post and the local save completed;
				// any exception skips it.
				await BackAsync();
				IsBusy = false;
			}
			catch (Exception x)
			{
				// On failure the page stays open with the entered values, and the exception is
				// reported.
				IsBusy = false;
				ReportService.Report(x);
			}

		});
	}
}
