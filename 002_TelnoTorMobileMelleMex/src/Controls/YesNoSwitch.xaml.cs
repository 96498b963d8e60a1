/*
 * An OptionSwitch subclass whose constructor loads the XAML-defined content for this control.
 */
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YesNoSwitch : OptionSwitch
    {
        public YesNoSwitch()
        {
            InitializeComponent();
        }
    }
}
