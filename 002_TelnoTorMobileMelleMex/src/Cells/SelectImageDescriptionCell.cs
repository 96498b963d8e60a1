using TelnoTor.Mobile.MelleMex.Cells.Base;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    /// <summary>
    /// Select image and description cell
    /// </summary>
    class SelectImageDescriptionCell : CheckImageTextCell
    {
        /// <summary>
        /// Adds nothing to CheckImageTextCell; all behaviour comes from the base.
        /// </summary>
        public SelectImageDescriptionCell()
        {

        }
    }
}
