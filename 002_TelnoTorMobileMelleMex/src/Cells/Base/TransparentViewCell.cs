/*
 * A plain ViewCell subclass that adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
    public class TransparentViewCell : ViewCell
    {
        public TransparentViewCell() 
        {
        }
    }
}
