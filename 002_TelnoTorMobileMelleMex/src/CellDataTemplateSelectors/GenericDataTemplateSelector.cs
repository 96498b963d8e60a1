/*
 * Base selector with two templates: items of the type argument get Template1, and all other items,
 * including null, get Template2.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.CellDataTemplateSelectors
{
    internal abstract class GenericDataTemplateSelector<T1Type> : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }

        public DataTemplate Template2 { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item is T1Type ? Template1 : Template2;
        }
    }
}
