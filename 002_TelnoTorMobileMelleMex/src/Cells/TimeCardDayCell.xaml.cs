/*
 * Loads the cell's compiled XAML layout, then gives the labels control light, end-aligned text.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeCardDayCell : Base.CommandViewCell
    {
        public TimeCardDayCell()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which creates the XAML-named labels field;
            // before that call the field is null.
            labels.Control.TextColor = AppStyles.ColorSet.LightTextColor;
            labels.Control.HorizontalTextAlignment = TextAlignment.End;
        }
    }
}
