/*
 * Stack layout whose child views come from its compiled XAML; the constructor creates them through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobCommentCellView : StackLayout
    {
        public JobCommentCellView()
        {
            InitializeComponent();
        }
    }
}
