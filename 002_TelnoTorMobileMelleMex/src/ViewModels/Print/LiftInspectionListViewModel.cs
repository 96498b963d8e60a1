/*
 * Lists the lift inspection documents of one job, identified by its job number and sequence
 * number. Local data is read from storage, mapped to UI models and assigned on the main thread.
 * Remote data is fetched from the server and written into the local database only when the server
 * returns items. After each local load the list is sorted newest first, only the newest item is
 * marked editable, and every title gets a version suffix. Throttled commands open the PDF preview,
 * the send page or the inspection form, and the form's return callback reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Managers;
using TelnoTor.Mobile.MelleMex.Managers.Base;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.SQL;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using System.Windows.Input;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ViewModels.Print
{
    internal class LiftInspectionListViewModel : BaseViewModel
    {
        private ILiftInspectionManager _liftInspectionManager;
        /// <summary>
        /// Starts as an empty list, so the view never binds to null before the first load.
        /// </summary>
        private List<LiftInspectionDocModel> _liftInspections = new List<LiftInspectionDocModel>();

        public LiftInspectionListViewModel(TechJobModel job)
        {
            techJob = job;
            _liftInspectionManager = new LiftInspectionManager();
            RefreshListCommand = GetThrottledCommand(RefreshListAsync);
            PdfCommand = GetThrottledCommand<object>(PdfAction);
            EmailCommand = GetThrottledCommand<object>(EmailAction);
            FormCommand = GetThrottledCommand<object>(FormAction);
            // Starts loading through the base class as soon as the view model is built.
            GetSyncedData();
        }

        public List<LiftInspectionDocModel> LiftInspections
        {
            get => _liftInspections;

            set
            {
                // List equality is reference equality, so assigning the same instance raises
                // nothing, while any new list raises a change.
                if (Equals(LiftInspections, value))
                {
                    return;
                }

                _liftInspections = value;
                NotifyPropertyChanged(nameof(LiftInspections));
            }
        }

        public ICommand RefreshListCommand { get; }
        public ICommand PdfCommand { get; }
        public ICommand EmailCommand { get; }
        public ICommand FormCommand { get; }

        protected override bool ShouldStartSyncProgress => true;

        protected override async Task GetLocalData(params object[] arg)
        {
            var localManifestsLog = await StorageClient.GetLiftInspectionsRelatedToJob(techJob.JobNo, techJob.seqNo).ConfigureAwait(false);
            // A null or empty local result leaves the current list and its titles as they are.
            if (localManifestsLog?.Count > 0)
            {
                var inspections = AutoMapper.Map<List<LiftInspectionDocModel>>(localManifestsLog);
                // The list is bound to the UI, so it is assigned and sorted on the main thread.
                InvokeOnMainThread(() =>
                {
                    LiftInspections = inspections;

                    SortLiftInspections();
                });
            }
        }

        protected override async Task GetRemoteData(params object[] arg)
        {
            var inspections = await _liftInspectionManager.GetLiftinspectionsFromServer(techJob.JobNo, techJob.seqNo)
                .ConfigureAwait(false);

            // The local database is synced only when the server returns at least one inspection; a
            // null or empty reply leaves local rows untouched.
            if (inspections?.Count > 0)
            {
                await _liftInspectionManager.SyncLiftInspectionsWithLocalDb(inspections, techJob.JobNo, techJob.seqNo)
                    .ConfigureAwait(false);
            }
        }

        private void SortLiftInspections()
        {
            if (LiftInspections == null || !LiftInspections.Any())
            {
                return;
            }

            // Sorts by ChangeDate, newest first. The sorted copy is a new list, so the setter
            // raises a change.
            LiftInspections = LiftInspections.OrderByDescending(el => el.ChangeDate).ToList();

            // Only the newest item is set editable here; the flag on the other items is not reset.
            LiftInspections.FirstOrDefault().IsEditable = true;

            // Versions count down from the total. With 3 items the newest is "Name (v3)" and the
            // oldest "Name (v1)"; a blank name falls back to the default text.
            var indexedItems = LiftInspections.Select((item, index) => new {Index = index, Value = item});
            foreach (var item in indexedItems)
            {
                item.Value.Title = string.Format("{0} (v{1})",
                    string.IsNullOrEmpty(item?.Value?.Name) ? Texts.LiftInspectionListDefaultName : item?.Value?.Name,
                    LiftInspections.Count - item.Index);
            }
        }

        private async Task RefreshListAsync()
        {
            try
            {
                // The finally block clears IsRefreshing on the main thread even when the sync
                // throws, so the refresh spinner always stops.
                IsRefreshing = true;
                await GetSyncedDataAsync();
            }
            catch (Exception e)
            {
                ReportService.Report(e);
            }
            finally
            {
                EssentialsService.InvokeOnMainThread(() => IsRefreshing = false);
            }
        }

        private void PdfAction(object param)
        {
            // Command parameters of any other type are ignored.
            if (!(param is LiftInspectionDocModel doc))
            {
                return;
            }

            // A document with no generated file name cannot be previewed, so an alert is shown
            // instead.
            if (string.IsNullOrWhiteSpace(doc.FileName))
            {
                PopupService.ShowAlert(Texts.FileNotGenerated);
                return;
            }

            // Stamps the job numbers onto the document so the PDF view model can request the file
            // from the server. The sequence number is cast to int.
            doc.JobNo = techJob.JobNo;
            doc.JobSeqNo = (int) techJob.seqNo;

            // Uses the same formula as the titles: for index 0 in a list of 3 this gives "(v3)".
            var version = $"(v{LiftInspections.Count - LiftInspections.IndexOf(doc)})";

            this.ShowViewModel<LiftInspectionPdfViewModel>(doc, version);
        }

        private void EmailAction(object param)
        {
            if (!(param is LiftInspectionDocModel doc))
            {
                return;
            }

            // Sending is refused with an alert while the document reports that it cannot be
            // emailed yet.
            if (!doc.CanSendEmail)
            {
                PopupService.ShowAlert(Texts.LiftInspectionCannotBeSendUntilSync);
                return;
            }

            doc.JobNo = techJob.JobNo;
            doc.JobSeqNo = (int) techJob.seqNo;

            this.ShowViewModel<LiftInspectionSendViewModel>(techJob, doc);
        }

        private void FormAction(object param)
        {
            // With DateParseHandling.None, date-like strings in the form JSON stay strings instead
            // of becoming DateTime values.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                DateParseHandling = DateParseHandling.None
            };
            
            // This action matches LiftInspectionDoc, while the PDF and email actions match
            // LiftInspectionDocModel; any other parameter does nothing.
            if (param is LiftInspectionDoc doc)
            {
                // Remains null when the document has no form content, and the form is then opened
                // with a null inspection.
                LiftInspectionDto inspection = null; 

                if (!string.IsNullOrEmpty(doc.FormContent))
                {
                    inspection = JsonConvert.DeserializeObject<LiftInspectionDto>(doc.FormContent, settings);
                }

                // When the form view model returns, the callback reloads the list so edits show
                // up.
                this.ShowViewModelAsync<LiftInspectionViewModel>(async args =>
                {
                    await GetSyncedDataAsync();
                }, techJob, inspection);
            }
        }
    }
}
