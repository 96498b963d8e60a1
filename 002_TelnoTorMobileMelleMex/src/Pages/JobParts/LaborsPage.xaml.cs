/*
 * Labor selection list that reuses the job items page under its own title.
 */
using TelnoTor.Mobile.MelleMex.Models.Constants;

namespace TelnoTor.Mobile.MelleMex.Pages.JobParts
{
    class LaborsPage : JobItemsPage
    {
        public LaborsPage()
        {
            Title = ActionTitleConsts.SelectLabor.Text;
        }

        /// <summary>
        /// Left empty so that this page shows no actions button.
        /// </summary>
        protected override void AddToolbarItem()
        {
        }
    }
}
