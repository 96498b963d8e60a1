/*
 * Extends the add-part screen model to edit an existing job part. It adds a delete command that
 * asks for confirmation before removing the part through the job part service, and limits the
 * quantity to the employee's truck stock. Loading local data runs the base load first, then looks
 * up the truck quantity.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Models;
using TelnoTor.Mobile.MelleMex.Models.UI;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Models.SQL;

namespace TelnoTor.Mobile.MelleMex.ViewModels.JobParts
{
    class EditJobPartViewModel : AddJobPartViewModel
    {
        private ICommand _deletePartCommand;

        public EditJobPartViewModel(JobPartUiModel part, TechJobModel job) : base(part, job)
        {
        }

        /// <summary>
        /// The command is built on first access and reused after that.
        /// </summary>
        public ICommand DeletePartCommand => _deletePartCommand ?? (_deletePartCommand = GetThrottledCommand(async () =>
        {
            await DeleteJobPart(_part);
        }));

        public async Task DeleteJobPart(JobPartModel jobPart)
        {
            bool areYouSure = await PopupService.ShowDialogYesNo(Texts.JobPartDeleteJobPart,
                Texts.JobPartDeleteThisJobPart);
            if (areYouSure)
            {
                try
                {
                    IsBusy = true;
                    await _jobPartService.DeletePart(techJob, jobPart);
                }
                catch (System.Exception e)
                {
                    ReportService.Report(e);
                }
                finally
                {
                    IsBusy = false;
                    // This runs in finally, so the screen closes even when the delete fails and
                    // the error is reported.
                    await BackAsync();
                }
            }
        }

        protected override async Task GetLocalData(params object[] arg)
        {
            await base.GetLocalData(arg);
            await InitializeQuantity();
        }

        async Task InitializeQuantity()
        {
            var sqlQuantity = await StorageClient.GetTruckItemsAsync(empNo).ConfigureAwait(false);
            var n = sqlQuantity.Where(x => x.Item_No == _part.item_no).FirstOrDefault();

            // If no truck item matches the part's item number, the maximum is 0.
            int quantity = n == null ? 0 : n.Qty;

            // After ConfigureAwait(false) this code may not be on the UI thread, so the property
            // is set through InvokeOnMainThread.
            InvokeOnMainThread(() =>
            {
                MaxInventoryQuantity = quantity;
            });
        }
    }
}
