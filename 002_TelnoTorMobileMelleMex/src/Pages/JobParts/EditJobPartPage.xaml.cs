/*
 * Reuses the add-part page for editing, with the edit title and without the item number and
 * description field styling.
 */
using TelnoTor.Mobile.MelleMex.Resources;

namespace TelnoTor.Mobile.MelleMex.Pages.JobParts
{
    class EditJobPartPage : AddJobPartPage
    {
        public EditJobPartPage()
        {
            Title = Texts.JobPartEditTitle;
        }

        protected override void SetItemNoAndDescrFieldStyle()
        {
        }
    }
}
