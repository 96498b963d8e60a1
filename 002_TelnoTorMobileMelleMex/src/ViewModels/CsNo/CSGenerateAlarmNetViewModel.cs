/*
 * Collects a panel type, call center, MAC id and CRC for a job, then asks a CS number service to
 * create and assign one. The constructor stores the job, marks the page busy and starts LoadData,
 * which fetches panel formats, fills Panels and their display names, clears busy and enables
 * submit. Choosing a panel maps its display name back to a systype_id. IsPageValid gates
 * submission; every setter feeding it raises its change. The command asks for confirmation, then
 * starts generateCsNoTask and goes back to the tab root, and that task reports the outcome in a
 * popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Models.Enums;

namespace TelnoTor.Mobile.MelleMex.ViewModels.CsNo
{
    class CSGenerateAlarmNetViewModel : JobStateBaseViewModel
    {
        /// <summary>
        /// Passed unchanged as the format and type numbers of every CreateAssignAlarmnetCSNO
        /// request.
        /// </summary>
        private const int GSMFormatNo = 7;
        private const int GSMtypeID = 4;

        private string _selectedPanel = string.Empty;

        public List<PanelFormatMapping> Panels { get => panels; set { if (Equals(Panels, value)) return; panels = value; NotifyPropertyChanged(); } }
        private List<PanelFormatMapping> panels;

        public List<string> PanelsStrings { get => panelsStrings; set { if (Equals(PanelsStrings, value)) return; panelsStrings = value; NotifyPropertyChanged(); } }
        private List<string> panelsStrings;

        /// <summary>
        /// Stays empty until a panel whose PanelType is in Panels is chosen.
        /// </summary>
        string sysTypeid = string.Empty;
        public string SelectedPanel { get { return _selectedPanel; }
            // IsPageValid is raised first because the panel is one of its required fields;
            // SetFormat then runs with the new value already stored.
            set {  if (value != _selectedPanel) {  _selectedPanel = value; NotifyPropertyChanged("IsPageValid"); NotifyPropertyChanged();
                    SetFormat(); } } } 

        void SetFormat()
        {
            // The first mapping with an equal PanelType wins. When none matches, sysTypeid keeps
            // the id of the previous match.
            var p = Panels.FirstOrDefault(el=>el.PanelType==SelectedPanel);
            if (p != null)
                sysTypeid = p.systype_id;
        }

        public string SelectedCallCenter { get => selectedCallCenter; set {if(string.Equals(selectedCallCenter,value,StringComparison.Ordinal)) return; selectedCallCenter = value; NotifyPropertyChanged("IsPageValid"); NotifyPropertyChanged(); } }
        string selectedCallCenter;
        public string Comments { get => comments; set {if(string.Equals(comments,value,StringComparison.Ordinal)) return; comments = value; NotifyPropertyChanged(); } }
        string comments;
        /// <summary>
        /// Each of these reads 0 when no job was given.
        /// </summary>
        public int JobNo => techJob?.JobNo ?? 0;
        public int EmpNo => techJob?.EmpNo ?? 0;
        public int CustNo => techJob?.custNo ?? 0;

        public string MacId { get => macId; set {if(string.Equals(macId,value,StringComparison.Ordinal)) return; macId = value; NotifyPropertyChanged("IsPageValid"); NotifyPropertyChanged(); } }
        string macId;

        public string Crc { get => crc; set {if(string.Equals(crc,value,StringComparison.Ordinal)) return; crc = value; NotifyPropertyChanged("IsPageValid"); NotifyPropertyChanged(); } }
        string crc;


        public CSGenerateAlarmNetViewModel(Models.TechJobModel job)
        {
            techJob = job;
            IsBusy = true;
            Comments = string.Empty;
            Panels = new List<PanelFormatMapping>();
            PanelsStrings = new List<string>();
            LoadData();
            SubmitEnabled = false;

        }

        /// <summary>
        /// Joined to MacId with a space to build the code sent to the service.
        /// </summary>
        public string CsalrmPrefix => "00D02D";
        private async Task LoadData()
        {
            SubmitEnabled = false;
            var servClient = DependencyResolutionManager.Resolve<ICsNoServiceClient>();
            var res = await servClient.GetPanelFormats(true).ConfigureAwait(false);

            Panels = res;
            // Same order and count as Panels, so a selected name can be matched back to its
            // mapping by SetFormat.
            PanelsStrings = Panels.Select(el => el.PanelType).ToList();
            IsBusy = false;
            SubmitEnabled = true;
        }

        bool submitEnabled;
        public bool SubmitEnabled { get { return submitEnabled; } set { if (submitEnabled == value) return; submitEnabled = value; NotifyPropertyChanged("IsPageValid"); NotifyPropertyChanged(); } }





        /// <summary>
        /// Built anew on each read from resource text; generateCsNoTask compares SelectedCallCenter
        /// with the same Wichita text.
        /// </summary>
        public List<string> CallCenters => new List<string> { ResourceTextHelper.GetResourceText(CallCenter.Wichita), ResourceTextHelper.GetResourceText(CallCenter.Irving) };


        /// <summary>
        /// Computed on read; the page learns of changes only through the explicit "IsPageValid"
        /// notifications in the setters.
        /// </summary>
        public bool IsPageValid => !IsBusy
                 && SubmitEnabled
                && !string.IsNullOrEmpty(SelectedPanel)
                && !string.IsNullOrEmpty(SelectedCallCenter)
                && !string.IsNullOrEmpty(Crc)
               && !string.IsNullOrEmpty(MacId);


        public ICommand GenerateScNoCommand =>
            GetThrottledCommand(async () =>
            {
                // The page stays busy while the confirmation dialog is open.
                IsBusy = true;

                var res = await PopupService.ShowDialogYesNo("Create and Assign CS#?", $"Are you sure you would like to create a CS# (using the provided info) and assign to job# {JobNo}?");
                if (res)
                {
                    // The request is started but not awaited, so GoToTabRoot runs at once and the
                    // result popup can appear after navigation.
                    generateCsNoTask();

                    GoToTabRoot();
                }
                IsBusy = false;
            });

        async Task generateCsNoTask()
        {
            var servClient = DependencyResolutionManager.Resolve<ICsNoServiceClient>();
            // Example: the Wichita resource text gives 1; the Irving text, or any other value,
            // gives 2.
            var ccIndex = SelectedCallCenter == ResourceTextHelper.GetResourceText(CallCenter.Wichita) ? 1 : 2;

            // Example: MacId "ABC123" gives "00D02D ABC123".
            var cscode = $"{CsalrmPrefix} {MacId}";
            var res = await servClient.CreateAssignAlarmnetCSNO(JobNo, CustNo, ccIndex, GSMFormatNo, GSMtypeID, Comments, sysTypeid, cscode, Crc);
            // Success is judged only by a non-empty CS_NO; a null response or an empty number
            // shows the error alert.
            if (!string.IsNullOrEmpty(res?.CS_NO))
                await PopupService.ShowAlert("Portal CS NO Notification", $"CS#:{res.CS_NO} was generated and assigned to job #:{res.JobNumber} System #:{res.SystemNo}");
            else
                await PopupService.ShowErrorAlert("Error generating CS#");


        }
    }
}
