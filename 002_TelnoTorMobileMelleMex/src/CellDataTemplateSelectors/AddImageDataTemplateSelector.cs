/*
 * Picks Template1 for AddImageTemplateModel items and Template2 for anything else.
 */
using TelnoTor.Mobile.MelleMex.Models.UI.SendImage;

namespace TelnoTor.Mobile.MelleMex.CellDataTemplateSelectors
{
    internal class AddImageDataTemplateSelector : GenericDataTemplateSelector<AddImageTemplateModel>
    {
    }
}
