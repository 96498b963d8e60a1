/*
 * Collects the panel, format, digit type and call center choices for one job and asks a CS number
 * service to create a CS number and assign it to that job. LoadData fills the panel, format and
 * type account lists from a resolved ICsNoServiceClient, along with sorted name lists for pickers.
 * The selections cascade: setting SelectedPanel records that panel's systype id and may preselect
 * its recommended format, and setting SelectedFormat records the format number and narrows the
 * digit names to the format's type ids. IsPageValid needs loading to be finished and four
 * selections made. The generate command asks for confirmation first, then sends the stored ids
 * together with the comments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.CsNo
{
    class CreateCsNoMenuViewModel : JobStateBaseViewModel
    {
        List<PanelFormatMapping> panels;

        public List<PanelFormatMapping> Panels
        {
            get => panels;
            set
            {
                // The static Equals compares list references, so assigning the same instance
                // raises nothing, while a new list with identical items still raises a change
                // notice.
                if (Equals(Panels, value))
                    return;

                panels = value;
                NotifyPropertyChanged();
            }
        }

        List<AngFormat> formats;

        public List<AngFormat> Formats
        {
            get => formats;
            set
            {
                if (Equals(Formats, value))
                    return;

                formats = value;
                NotifyPropertyChanged();
            }
        }

        List<AngTypeAccount> digitTypes;

        public List<AngTypeAccount> DigitTypes
        {
            get => digitTypes;
            set
            {
                if (Equals(DigitTypes, value))
                    return;

                digitTypes = value;
                NotifyPropertyChanged();
            }
        }

        List<string> panelsStrings;

        /// <summary>
        /// Panel type names in alphabetical order for the picker, while Panels keeps the order the
        /// service returned.
        /// </summary>
        public List<string> PanelsStrings
        {
            get => panelsStrings;
            set
            {
                if (Equals(PanelsStrings, value))
                    return;

                panelsStrings = value;
                NotifyPropertyChanged();
            }
        }

        List<string> formatsStrings;

        public List<string> FormatsStrings
        {
            get => formatsStrings;
            set
            {
                if (Equals(FormatsStrings, value))
                    return;

                formatsStrings = value;
                NotifyPropertyChanged();
            }
        }

        List<string> digitTypesStrings;

        public List<string> DigitTypesStrings
        {
            get => digitTypesStrings;
            set
            {
                if (Equals(DigitTypesStrings, value))
                    return;

                digitTypesStrings = value;
                NotifyPropertyChanged();
            }
        }

        private string _selectedPanel = string.Empty;

        public string SelectedPanel
        {
            get => _selectedPanel;
            set
            {
                if (value != _selectedPanel)
                {
                    _selectedPanel = value;
                    // SetFormat runs after the notices and may set SelectedFormat, which in turn
                    // runs SetDigits, so one panel choice can fill all three pickers.
                    NotifyPropertyChanged(nameof(IsPageValid));
                    NotifyPropertyChanged();
                    SetFormat();
                }
            }
        }

        /// <summary>
        /// Holds the systype_id of the last panel that matched a selection and is sent as-is by
        /// generateCsNoTask; a later selection that matches no panel leaves the old value in place.
        /// </summary>
        private string sysTypeid = string.Empty;
        private void SetFormat()
        {
            // Matches on the PanelType text; before LoadData has filled Panels the list is empty
            // and nothing happens.
            var panel = Panels.FirstOrDefault(el => el.PanelType == SelectedPanel);
            if (panel != null)
            {
                sysTypeid = panel.systype_id;
                // This local formatId hides the field of the same name, so only SetDigits writes
                // the field.
                var formatId = panel.RecommendFormatID;
                // A recommendation of zero or less leaves the current format selection unchanged.
                if (formatId > 0)
                {

                    var formatName = Formats.Where(el => el.FormatNo == formatId).Select(el => el.FormatName).FirstOrDefault();
                    // If no loaded format carries that number, SelectedFormat stays as it was.
                    if (!string.IsNullOrEmpty(formatName))
                    {
                        SelectedFormat = formatName;
                    }
                }
            }
        }

        private int formatId;
        private int typeId;
        String _selectedFormat = string.Empty;
        private void SetDigits()
        {
            var format = Formats.FirstOrDefault(el => el.FormatName == SelectedFormat);
            // A missing format or empty TypeIDs leaves formatId and DigitTypesStrings as they
            // were.
            if (!string.IsNullOrEmpty(format?.TypeIDs))
            {
                formatId = format.FormatNo;
                // For example, TypeIDs "3, 7,12" becomes "3", "7" and "12", and only type accounts
                // whose Type_ID prints as one of those remain, kept in DigitTypes order.
                var digitIds = format.TypeIDs.Replace(" ", "").Split(',');
                var typeList = DigitTypes.Where(el => digitIds.Contains(el.Type_ID.ToString()));
                DigitTypesStrings = typeList.Select(el => el.Type_Name).ToList();
                // A single match is selected automatically; with several matches or none,
                // SelectedDigit keeps its current value.
                if (DigitTypesStrings.Count == 1)
                {
                    SelectedDigit = DigitTypesStrings.First();
                }
            }
        }

        public string SelectedFormat
        {
            get => _selectedFormat;
            set
            {
                if (value != _selectedFormat)
                {
                    _selectedFormat = value;
                    NotifyPropertyChanged(nameof(IsPageValid));
                    NotifyPropertyChanged();
                    SetDigits();
                }
            }
        }

        string selectedDigit;
        public string SelectedDigit
        {
            get => selectedDigit;
            set
            {
                // The static string.Equals accepts nulls, so the first assignment from null
                // compares without throwing.
                if (string.Equals(selectedDigit, value))
                    return;

                selectedDigit = value;
                NotifyPropertyChanged(nameof(IsPageValid));
                NotifyPropertyChanged();
            }
        }

        string selectedCallCenter;
        public string SelectedCallCenter
        {
            get => selectedCallCenter;
            set
            {
                if (string.Equals(selectedCallCenter, value))
                    return;

                selectedCallCenter = value;
                NotifyPropertyChanged(nameof(IsPageValid));
                NotifyPropertyChanged();
            }
        }

        string comments;
        public string Comments
        {
            get => comments;
            set
            {
                if (string.Equals(comments, value))
                    return;

                comments = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Both fall back to 0 when no job was given.
        /// </summary>
        public int JobNo => this.techJob?.JobNo ?? 0;
        public int EmpNo => this.techJob?.EmpNo ?? 0;

        /// <summary>
        /// The empty lists let bindings and the lookups in SetFormat and SetDigits run before
        /// loading finishes; LoadData is started without awaiting, so the constructor returns while
        /// the three service calls continue.
        /// </summary>
        public CreateCsNoMenuViewModel(TechJobModel job)
        {
            this.techJob = job;
            Comments = string.Empty;
            Panels = new List<PanelFormatMapping>();
            Formats = new List<AngFormat>();
            DigitTypes = new List<AngTypeAccount>();
            PanelsStrings = new List<string>();
            FormatsStrings = new List<string>();
            DigitTypesStrings = new List<string>();
            LoadData();
        }

        async Task LoadData()
        {
            IsBusy = true;
            // IsEnabled stays false until all three lists are loaded, which also keeps IsPageValid
            // false.
            IsEnabled = false;
            var service = DependencyResolutionManager.Resolve<ICsNoServiceClient>();
            // ConfigureAwait(false) means the following setters, and their change notices, may run
            // away from the calling context.
            var panels = await service.GetPanelFormats(false).ConfigureAwait(false);
            Panels = panels;
            PanelsStrings = Panels.Select(el => el.PanelType).OrderBy(el => el).ToList();

            var formats = await service.GetAllFormats().ConfigureAwait(false);
            Formats = formats;
            FormatsStrings = Formats.Select(el => el.FormatName).OrderBy(el => el).ToList();

            var digitTypes = await service.GetTypeAccountsForFormat().ConfigureAwait(false);
            // No name list is built here because DigitTypesStrings is filled only when a format is
            // chosen.
            DigitTypes = digitTypes;

            IsBusy = false;
            IsEnabled = true;

        }

        private bool isEnabled = false;
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;

                isEnabled = value;
                NotifyPropertyChanged(nameof(IsPageValid));
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A new list is built on each read; generateCsNoTask maps the first entry to call center 1
        /// and any other value to 2.
        /// </summary>
        public List<string> CallCenters => new List<string> { "Wichita", "Irving" };

        public bool IsPageValid
        {
            get
            {
                return (
                IsEnabled
                && !string.IsNullOrEmpty(SelectedPanel)
                && !string.IsNullOrEmpty(SelectedFormat)
                && !string.IsNullOrEmpty(SelectedDigit)
                && !string.IsNullOrEmpty(SelectedCallCenter)
                );
            }
        }

        public ICommand GenerateScNoCommand => GetThrottledCommand(async () =>
        {
            IsBusy = true;
            // The dialog text includes the job number from techJob, or 0 if there is no job.
            var result = await PopupService.ShowDialogYesNo("Create and Assign CS#?", $"Are you sure you would like to create a CS# (using the provided info) and assign to job# {JobNo}?");
            if (result)
            {
                // The creation task is started without awaiting, so the navigation to the tab root
                // and the IsBusy reset do not wait for the service reply or its alert.
                generateCsNoTask();
                GoToTabRoot();
            }

            IsBusy = false;
        });

        async Task generateCsNoTask()
        {
            var svc = DependencyResolutionManager.Resolve<ICsNoServiceClient>();
            var callCenter = SelectedCallCenter == "Wichita" ? 1 : 2;
            var digit = DigitTypes.FirstOrDefault(el => el.Type_Name == SelectedDigit);
            // A SelectedDigit that matches no loaded type account sends 0 as the type id.
            typeId = digit?.Type_ID ?? 0;
            // Combines values recorded by the cascade: sysTypeid from SetFormat, the formatId
            // field from SetDigits, plus the resolved type id and the comments.
            var csNoData = await svc.CreateAssignCSNO(JobNo, callCenter, sysTypeid, formatId, typeId, Comments);
            // Success is judged only by a non-empty CS_NO, so a null reply and a reply without a
            // number both show the error alert.
            if (!string.IsNullOrEmpty(csNoData?.CS_NO))
            {
                await PopupService.ShowAlert("Portal CS NO Notification", $"CS#:{csNoData.CS_NO} was generated and assigned to job #:{csNoData.JobNumber} System #:{csNoData.SystemNo}");
            }
            else
            {
                await PopupService.ShowErrorAlert("Error generating CS#");
            }
        }


    }
}
