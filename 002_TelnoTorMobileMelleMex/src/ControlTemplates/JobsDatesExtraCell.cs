/*
 * List cell whose label binds to the whole item through path ".", not to one property.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ControlTemplates
{
    public class JobsDatesExtraCell : ViewCell
    {
        public JobsDatesExtraCell()
        {
            this.View = new JobsDatesLayout(".");
        }
    }
}
