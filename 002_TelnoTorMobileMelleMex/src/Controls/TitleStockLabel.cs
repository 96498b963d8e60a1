/*
 * Overrides title creation with a plain Label whose text is bound to this control's Title
 * property, without setting any width request.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class TitleStockLabel : TitleLabel
    {
        protected override void CreateTitleControl()
        {
            TitleControl = new Label
            {
                BindingContext = this
            };

            TitleControl.SetBinding(Label.TextProperty, nameof(Title));
        }
    }
}
