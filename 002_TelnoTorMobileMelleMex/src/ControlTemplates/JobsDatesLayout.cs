/*
 * Stack holding one large label bound to the given path, padded by the app resource listItemStyle.
 */
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.ControlTemplates
{
    class JobsDatesLayout : StackLayout
    {
        public JobsDatesLayout(string bindingPath)
        {
            var label = new Label { FontSize = Dimensions.LargeFontSize };
            label.SetBinding(Label.TextProperty,bindingPath);

            // Construction fails if listItemStyle is missing or is not a Thickness.
            Padding = (Thickness)Application.Current.Resources["listItemStyle"];
            Children.Add(label);
        }
    }
}
