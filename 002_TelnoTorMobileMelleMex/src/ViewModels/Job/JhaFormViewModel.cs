/*
 * Runs the job hazard analysis form. The constructor starts a background load that takes the draft
 * stored on the device. When online, it swaps in a form already submitted for the visit and fills
 * any empty local catalog from the service, then prepares the form with its equipment rows. When
 * loading ends on the main thread, the page builds its controls, and the view model subscribes to
 * every task and equipment row so that both completion flags re-notify on each change. Leaving the
 * page unsubscribes and stores an unsubmitted form. Submitting validates the form, marks it
 * submitted, stores it and queues a copy for posting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.Enums;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Pages.Job;
using TelnoTor.Mobile.MelleMex.Services;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    /// <summary>
    /// The job hazard analysis form of the job visit: loads the draft kept on the device (or the
    /// form another technician submitted), offers the task, hazard and solution choices, and on
    /// submit stores the form and sends it.
    /// </summary>
    internal class JhaFormViewModel : JobStateBaseViewModel
    {
        // Groups of the task/hazard choices, in the order the page shows them.
        private const int TasksGroupId = 1;
        private const int HazardsGroupId = 2;
        private const int SolutionsGroupId = 3;

        /// <summary>
        /// Null until LoadFormAsync finishes, and it stays null if loading fails. Every reader
        /// either checks it or uses null-conditional access.
        /// </summary>
        private JhaFormModel _jhaForm;
        private List<string> _jobsAndTasks;
        private List<string> _hazardsAndCauses;
        private List<string> _solutionsAndControls;
        private string _uploadedDocUri;
        private bool _isPdfDocument;
        private string _lastSubmittedByOtherTech;
        private string _lastSubmittedByDateString;
        private ICommand _addJobTaskHazardsBlockCommand;
        private ICommand _saveFormCommand;

        public JhaFormViewModel(TechJobModel job)
        {
            techJob = job;
            // Not awaited; the page builds its task blocks and switches once the form is loaded.
            _ = LoadFormAsync();
        }

        public JhaFormModel JhaForm
        {
            get => _jhaForm;
            set
            {
                if (Equals(_jhaForm, value))
                    return;

                _jhaForm = value;
                NotifyPropertyChanged();
                // JhaFormTaskRequiredCompleted is derived from the form, so a new form must
                // refresh it too.
                NotifyPropertyChanged(nameof(JhaFormTaskRequiredCompleted));
            }
        }

        public List<string> JobsAndTasks
        {
            get => _jobsAndTasks;
            set
            {
                // There is no equality check here or in the next two list setters, so every
                // assignment notifies, even with the same list.
                _jobsAndTasks = value;
                NotifyPropertyChanged();
            }
        }

        public List<string> HazardsAndCauses
        {
            get => _hazardsAndCauses;
            set
            {
                _hazardsAndCauses = value;
                NotifyPropertyChanged();
            }
        }

        public List<string> SolutionsAndControls
        {
            get => _solutionsAndControls;
            set
            {
                _solutionsAndControls = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// A form filled in by hand is shown as its uploaded document instead of the editor.
        /// </summary>
        public string UploadedDocUri
        {
            get => _uploadedDocUri;
            set
            {
                _uploadedDocUri = value;
                NotifyPropertyChanged();
                // Three derived flags read this value, so each is re-notified with it.
                NotifyPropertyChanged(nameof(IsJhaFilledByHand));
                NotifyPropertyChanged(nameof(IsShowPdfView));
                NotifyPropertyChanged(nameof(IsShowImage));
            }
        }

        /// <summary>
        /// True exactly when no document path is set, which is when the editor is shown.
        /// </summary>
        public bool IsJhaFilledByHand => string.IsNullOrEmpty(UploadedDocUri);

        /// <summary>
        /// _isPdfDocument has no notifying setter. LoadFormAsync assigns it before UploadedDocUri,
        /// so the notifications raised there read its new value.
        /// </summary>
        public bool IsShowPdfView => !IsJhaFilledByHand && _isPdfDocument;

        public bool IsShowImage => !IsJhaFilledByHand && !_isPdfDocument;

        public string LastSubmittedByOtherTech
        {
            get => _lastSubmittedByOtherTech;
            set
            {
                _lastSubmittedByOtherTech = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsLastSubmittedByOtherTech));
                // IsSubmittedByOtherEmployee depends on both strings, so each of the two setters
                // re-notifies it.
                NotifyPropertyChanged(nameof(IsSubmittedByOtherEmployee));
            }
        }

        public string LastSubmittedByDateString
        {
            get => _lastSubmittedByDateString;
            set
            {
                _lastSubmittedByDateString = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsLastSubmittedByDateString));
                NotifyPropertyChanged(nameof(IsSubmittedByOtherEmployee));
            }
        }

        public bool IsLastSubmittedByOtherTech => !string.IsNullOrEmpty(LastSubmittedByOtherTech);

        public bool IsLastSubmittedByDateString => !string.IsNullOrEmpty(LastSubmittedByDateString);

        public bool IsSubmittedByOtherEmployee => IsLastSubmittedByOtherTech || IsLastSubmittedByDateString;

        /// <summary>
        /// A new task block may be added only when the last one has its task, hazard and solution.
        /// </summary>
        public bool JhaFormTaskRequiredCompleted => JhaForm?.TasksHazards?.All(IsTaskCompleted) == true;

        /// <summary>
        /// Read by the equipment validators: every required item is checked, and some protective
        /// equipment is named, by a switch or in free text.
        /// </summary>
        public bool JhaFormHasSafetyIssues
        {
            get
            {
                // Flattens the items of every equipment group. A group whose Items is null adds
                // nothing.
                var items = JhaForm?.RequiredEquipmentItems?.SelectMany(g => g.Items ?? Enumerable.Empty<Models.UI.JhaFormEquipmentItemUiModel>()).ToList();
                // With no form or no equipment groups, the check does not pass.
                if (items == null)
                    return false;

                // For example, with all required items checked the check passes. With no required
                // items, nothing checked and custom text "gloves", it also passes. With nothing
                // checked and blank custom text, it fails.
                return items.All(x => !x.IsRequiredAndNotChecked)
                       && (items.Any(x => x.Checked) || !string.IsNullOrWhiteSpace(JhaForm.CustomEquipmentItems));
            }
        }

        /// <summary>
        /// Created on first read and cached in the field.
        /// </summary>
        public ICommand AddJobTaskHazardsBlockCommand => _addJobTaskHazardsBlockCommand ?? (_addJobTaskHazardsBlockCommand = GetThrottledCommand<object>(completed =>
        {
            // The parameter must be a boxed true. Anything else, including null, does nothing, and
            // so does a form that has not loaded yet.
            if (!(completed is bool isCompleted) || !isCompleted || JhaForm == null)
                return;

            (contentPage as JhaFormPage)?.AddBlankSection1(JhaForm);
            // Subscribes the row the page just added. Existing rows keep a single handler, because
            // subscribing removes before it adds.
            SubscribeToJhaFormUpdates();
            NotifyPropertyChanged(nameof(JhaFormTaskRequiredCompleted));
        }));

        public ICommand SaveFormCommand => _saveFormCommand ?? (_saveFormCommand = GetThrottledCommand(SubmitAsync));

        /// <summary>
        /// Stops following the form's rows and keeps the unfinished form on the device, so it is
        /// there when the page opens again.
        /// </summary>
        public void UnsubscribeFromJhaFormUpdates()
        {
            // An already submitted form is not stored again. The save is not awaited, and its
            // failures are reported inside SaveLocallyAsync.
            ForEachRow(row => row.PropertyChanged -= OnJhaFormRowChanged);

            if (JhaForm != null && !JhaForm.IsSubmitted)
            {
                _ = SaveLocallyAsync(JhaForm);
            }
        }

        private void SubscribeToJhaFormUpdates()
        {
            ForEachRow(row =>
            {
                // Removing first keeps exactly one handler per row, however many times this runs.
                row.PropertyChanged -= OnJhaFormRowChanged;
                row.PropertyChanged += OnJhaFormRowChanged;
            });
        }

        /// <summary>
        /// Visits the task rows, then every equipment item. A missing form, list or group item list
        /// is skipped.
        /// </summary>
        private void ForEachRow(Action<INotifyPropertyChanged> action)
        {
            foreach (var task in JhaForm?.TasksHazards ?? Enumerable.Empty<Models.UI.JhaFormTaskHazardModel>())
            {
                action(task);
            }

            foreach (var item in JhaForm?.RequiredEquipmentItems?.SelectMany(g => g.Items ?? Enumerable.Empty<Models.UI.JhaFormEquipmentItemUiModel>())
                                 ?? Enumerable.Empty<Models.UI.JhaFormEquipmentItemUiModel>())
            {
                action(item);
            }
        }

        private void OnJhaFormRowChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any row refreshes both derived flags.
            NotifyPropertyChanged(nameof(JhaFormTaskRequiredCompleted));
            NotifyPropertyChanged(nameof(JhaFormHasSafetyIssues));
        }

        /// <summary>
        /// Text made only of whitespace counts as empty.
        /// </summary>
        private static bool IsTaskCompleted(Models.UI.JhaFormTaskHazardModel task) =>
            !string.IsNullOrWhiteSpace(task.Task)
            && !string.IsNullOrWhiteSpace(task.PotentialHazards)
            && !string.IsNullOrWhiteSpace(task.Solutions);

        private async Task LoadFormAsync()
        {
            try
            {
                // Set from the load task, which may continue off the main thread after the
                // ConfigureAwait(false) calls.
                IsBusy = true;

                // The draft stored for this job, visit and employee, in the form SaveLocallyAsync
                // writes.
                var form = await JhaFormHelper.GetJhaFormModelAsync(App.DataClient, techJob.JobNo, techJob.seqNo, empNo).ConfigureAwait(false);

                var equipmentGroups = await App.DataClient.Get<JhaFormEquipmentItemGroupModel>(x => x.IsActive, false).ConfigureAwait(false);
                var equipmentItems = await App.DataClient.Get<JhaFormEquipmentItemModel>(x => x.IsActive, false).ConfigureAwait(false);
                var taskHazardItems = await App.DataClient.Get<JhaTaskHazardItemModel>(x => x.IsActive, false).ConfigureAwait(false);

                // Offline, the draft and whatever catalogs are on the device are used as they are.
                if (isOnline)
                {
                    var client = DependencyResolutionManager.Resolve<IJhaFormServiceClient>();

                    // A form submitted for this visit, by this or another technician, takes the
                    // place of the draft.
                    var remoteForm = await client.GetJhaForm(techJob.JobNo, techJob.seqNo).ConfigureAwait(false);
                    if (remoteForm != null)
                    {
                        // Marked submitted, so it is passed as submitted to the page's
                        // ConstructControls and makes SubmitAsync only close.
                        remoteForm.IsSubmitted = true;
                        // The submitter's name and date are filled only when another employee
                        // submitted the form.
                        if (remoteForm.EmpNo != empNo)
                        {
                            LastSubmittedByOtherTech = remoteForm.EmployeeName;
                            LastSubmittedByDateString = remoteForm.CreateDate?.ToString();
                        }

                        form = remoteForm;
                    }

                    if (!equipmentGroups.Any())
                    {
                        // Requested with DateTime.MinValue as the changed-since argument, only
                        // when the local list is empty. A null reply keeps the empty local list.
                        equipmentGroups = await client.GetJhaFormChangedEquipmentItemsGroups(DateTime.MinValue).ConfigureAwait(false) ?? equipmentGroups;
                    }

                    if (!taskHazardItems.Any())
                    {
                        taskHazardItems = await client.GetJhaFormChangedTaskHazardItems(DateTime.MinValue).ConfigureAwait(false) ?? taskHazardItems;
                    }

                    if (!equipmentItems.Any())
                    {
                        // Equipment items are filtered to active here. Groups are filtered when
                        // the form is prepared, and task items when the names are built.
                        equipmentItems = (await client.GetJhaFormChangedEquipmentItems(DateTime.MinValue).ConfigureAwait(false))?
                            .Where(x => x.IsActive).ToList() ?? equipmentItems;
                    }
                }

                form = JhaFormHelper.GetPreparedJhaForm(form, equipmentGroups.Where(x => x.IsActive), equipmentItems);

                // A form without CreateDate gets this visit's keys, the technician and the current
                // time. These are the keys SaveLocallyAsync later stores it under.
                if (form.CreateDate == null)
                {
                    form.JobNo = techJob.JobNo;
                    form.SeqNo = techJob.seqNo;
                    form.EmpNo = empNo;
                    form.EmployeeName = App.Tech?.name;
                    form.CreateDate = DateTime.Now;
                }

                // Only a form carrying uploaded bytes gets a document path. Otherwise
                // UploadedDocUri stays null and the editor is used.
                if (form.DocumentBytes?.Length > 0)
                {
                    // A PDF starts with "%PDF"; any other upload is shown as an image.
                    _isPdfDocument = form.DocumentBytes.Length > 4 && form.DocumentBytes[0] == '%' && form.DocumentBytes[1] == 'P'
                                     && form.DocumentBytes[2] == 'D' && form.DocumentBytes[3] == 'F';
                    // For example, job 1234, visit 2 with a PDF gives "jha_1234_2.pdf".
                    var fileName = $"jha_{techJob.JobNo}_{techJob.seqNo}{(_isPdfDocument ? ".pdf" : ".jpg")}";
                    await FileHelper.SaveFileAsync(fileName, form.DocumentBytes).ConfigureAwait(false);
                    UploadedDocUri = FileHelper.GetFilePathFromRoot(fileName);
                }

                // Names of the active items in one group, ordered by SeqNo.
                List<string> Names(int groupId) => taskHazardItems
                    .Where(x => x.GroupId == groupId && x.IsActive)
                    .OrderBy(x => x.SeqNo)
                    .Select(x => x.Name)
                    .ToList();

                // Bound properties and page controls are touched only here on the main thread,
                // after all the awaits.
                InvokeOnMainThread(() =>
                {
                    JobsAndTasks = Names(TasksGroupId);
                    HazardsAndCauses = Names(HazardsGroupId);
                    SolutionsAndControls = Names(SolutionsGroupId);
                    // Set before ConstructControls and the subscription, since both read JhaForm.
                    JhaForm = form;

                    (contentPage as JhaFormPage)?.ConstructControls(form, form.IsSubmitted);
                    SubscribeToJhaFormUpdates();
                });
            }
            catch (Exception ex)
            {
                // On any failure the error is reported, JhaForm stays as it was, and the finally
                // block still clears IsBusy.
                ReportService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task SubmitAsync()
        {
            // With an unloaded or already submitted form, the save button only closes the modal.
            if (JhaForm == null || JhaForm.IsSubmitted)
            {
                await CloseModalAsync();
                return;
            }

            // The page shows which field is missing; nothing is sent until all are filled.
            if (string.IsNullOrWhiteSpace(JhaForm.JobDescription) || !JhaFormTaskRequiredCompleted || !JhaFormHasSafetyIssues)
            {
                return;
            }

            IsBusy = true;

            // Set before storing, so the stored form is the submitted one and
            // UnsubscribeFromJhaFormUpdates will not store it again as a draft.
            JhaForm.IsSubmitted = true;
            await SaveLocallyAsync(JhaForm).ConfigureAwait(false);

            // A copy is queued, so the posted object is separate from the form this view model
            // keeps.
            await DependencyResolutionManager.Resolve<IPostDataServiceClient>()
                .PostObjectTask(JhaForm.Copy(), PostObjectNotifyOption.Toast | PostObjectNotifyOption.Notification, false)
                .ConfigureAwait(false);

            IsBusy = false;
            await CloseModalAsync();
        }

        private async Task SaveLocallyAsync(JhaFormModel form)
        {
            try
            {
                // The whole form, lists included, is kept as JSON; GetJhaFormModelAsync reads it
                // back from there.
                form.JsonString = null;
                // Cleared first, so the new JSON does not nest the previous JsonString inside
                // itself.
                form.JsonString = JsonConvert.SerializeObject(form);

                // Copied into locals so the match predicate captures plain values instead of the
                // form.
                var jobNo = form.JobNo;
                var seqNo = form.SeqNo;
                var formEmpNo = form.EmpNo;
                await App.DataClient.Save(form, x => x.JobNo == jobNo && x.SeqNo == seqNo && x.EmpNo == formEmpNo).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }
        }
    }
}
