/*
 * Gives TechJobUiModel items Template1 and every other item, or null, Template2, by the same type
 * test as the generic base.
 */
using TelnoTor.Mobile.MelleMex.Models.UI;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.CellDataTemplateSelectors
{
    internal class JobDataTemplateSelector : GenericDataTemplateSelector<TechJobUiModel>
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item is TechJobUiModel ? Template1 : Template2;
        }
    }
}
