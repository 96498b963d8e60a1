/*
 * Collapsible layout whose header hook adds nothing, so no title shows.
 */
namespace TelnoTor.Mobile.MelleMex.Controls
{
    class AreaCollapsibleUntitledLayout : AreaCollapsibleLayout
    {
        protected override void AddHeader()
        {
            // remove title
        }
    }
}
