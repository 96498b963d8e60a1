/*
 * A cell that, on iOS only, asks its list to re-measure it once the cell is attached to a parent.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
    public class SizeableViewCell : ViewCell
    {
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "Parent" && Device.RuntimePlatform == Device.iOS)
            {
                ForceUpdateSize();
            }
        }
    }
}
