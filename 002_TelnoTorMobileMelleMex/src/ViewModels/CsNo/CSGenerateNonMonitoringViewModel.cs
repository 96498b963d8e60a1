/*
 * Creates and assigns a CS number for a non-monitored job from a chosen panel type and optional
 * comments. The constructor disables submit, stores the job, marks the page busy and starts
 * LoadData, which fetches panel formats, fills Panels and their display names, clears the
 * selection, enables submit and clears busy. Choosing a panel maps its name to a systype_id, and
 * only that choice is required by IsPageValid. The command confirms with the user, starts
 * generateCsNoTask and goes back to the tab root, and the task shows the service's result.
 */
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Helpers;

namespace TelnoTor.Mobile.MelleMex.ViewModels.CsNo
{
    class CSGenerateNonMonitoringViewModel : JobStateBaseViewModel
    {
       

        private string _selectedPanel = string.Empty;

        public List<PanelFormatMapping> Panels { get => panels; set { if (Equals(Panels, value)) return; panels = value; NotifyPropertyChanged(); } }
        private List<PanelFormatMapping> panels;

        public List<string> PanelsStrings { get => panelsStrings; set { if (Equals(PanelsStrings, value)) return; panelsStrings = value; NotifyPropertyChanged(); } }
        private List<string> panelsStrings;

        /// <summary>
        /// Holds the id of the last panel mapped by SetFormat; it is what generateCsNoTask sends.
        /// </summary>
        string sysTypeid = string.Empty;
        public string SelectedPanel { get { return _selectedPanel; }
            set {  if (value != _selectedPanel) {  _selectedPanel = value; NotifyPropertyChanged("IsPageValid"); NotifyPropertyChanged();
                    // SetFormat runs only when the selection really changes, after the new value
                    // is stored.
                    SetFormat(); } } }

        void SetFormat()
        {
            // Null-conditional on Panels, so a selection made before any list exists leaves p null
            // instead of throwing.
            var p = Panels?.FirstOrDefault(el=>el.PanelType==SelectedPanel);
            // No match, for example the empty selection set by LoadData, sets sysTypeid to null
            // rather than keeping the old id.
            sysTypeid = p?.systype_id;

        }
        public string Comments { get => comments; set {if(string.Equals(comments,value,StringComparison.Ordinal)) return; comments = value; NotifyPropertyChanged(); } }
        string comments;
       
       
        /// <summary>
        /// Each of these reads 0 when no job was given.
        /// </summary>
        public int jobNo => techJob?.JobNo ?? 0;
        public int empNo => techJob?.EmpNo ?? 0;
        public int custNo => techJob?.custNo ?? 0;

        public CSGenerateNonMonitoringViewModel(Models.TechJobModel job)
        {

            // Disabled before anything else so IsPageValid stays false until LoadData finishes.
            SubmitEnabled = false;
            techJob = job;
            IsBusy = true;
            Comments = string.Empty;
            Panels = new List<PanelFormatMapping>();
            PanelsStrings = new List<string>();
            LoadData();
        }
        private async Task LoadData()
        {
            var servClient = DependencyResolutionManager.Resolve<ICsNoServiceClient>();
            var res = await servClient.GetPanelFormats(false).ConfigureAwait(false);
            Panels = res;
            PanelsStrings = Panels.Select(el => el.PanelType).ToList();
            // Because the setter ignores an unchanged value, this only notifies when something
            // other than the empty string was selected while loading.
            SelectedPanel = string.Empty;
            // Submit is enabled before busy is cleared; IsPageValid needs both.
            SubmitEnabled = true;
            IsBusy = false;
        }
        public List<string> CallCenters => new List<string> { "Wichita", "Irving" };


        bool submitEnabled;
        public bool SubmitEnabled { get { return submitEnabled; } set { if (submitEnabled == value) return; submitEnabled = value; NotifyPropertyChanged("IsPageValid"); NotifyPropertyChanged(); } }

        /// <summary>
        /// Only the panel is required here; Comments may stay empty.
        /// </summary>
        public bool IsPageValid => !IsBusy
                  && SubmitEnabled
                && !string.IsNullOrEmpty(SelectedPanel);





        public ICommand GenerateScNoCommand =>
            GetThrottledCommand(async () =>
            {
                IsBusy = true;

                var res = await PopupService.ShowDialogYesNo("Create and Assign CS#?", $"Are you sure you would like to create a CS# (using the provided info) and assign to job# {jobNo}?");
                if (res)
                {
                    // Not awaited, so GoToTabRoot runs before the service answers and the result
                    // popup can appear after navigation.
                    generateCsNoTask();

                    GoToTabRoot();
                }
                IsBusy = false;
            });

    
        async Task generateCsNoTask()
        {
            var servClient = DependencyResolutionManager.Resolve<ICsNoServiceClient>();

            // Sends whatever sysTypeid the last SetFormat call left, which is null when no
            // selected name matched.
            var res = await servClient.CreateAssignNonMonitoredLeaseCSNO(jobNo, custNo, sysTypeid, Comments);
            // Success is judged only by a non-empty CS_NO; a null response shows the error alert.
            if (!string.IsNullOrEmpty(res?.CS_NO))
                await PopupService.ShowAlert("Portal CS NO Notification", $"CS#:{res.CS_NO} was generated and assigned to job #:{res.JobNumber} System #:{res.SystemNo}");
            else
                await PopupService.ShowErrorAlert("Error generating CS#");


        }
    }
}
