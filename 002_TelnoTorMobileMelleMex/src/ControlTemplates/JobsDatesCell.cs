/*
 * List cell whose view is a JobsDatesLayout bound to the item's DateAndCount property.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ControlTemplates
{
    public class JobsDatesCell : ViewCell
    {
        public JobsDatesCell()
        {
            this.View = new JobsDatesLayout("DateAndCount");
        }
    }
}
