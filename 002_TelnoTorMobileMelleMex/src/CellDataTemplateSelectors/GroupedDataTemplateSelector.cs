/*
 * Chooses Template1 for header rows and Template2 for the other rows of a grouped list.
 */
using TelnoTor.Mobile.MelleMex.Models.Base;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.CellDataTemplateSelectors
{
    internal class GroupedDataTemplateSelector : GenericDataTemplateSelector<GropedUiModel>
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must be GropedUiModel, because the cast throws for any other type.
            return ((GropedUiModel) item).IsHeader ? Template1 : Template2;
        }
    }
}
