/*
 * Code-behind for a list cell whose layout and bindings are declared in its XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobCommentCell : ViewCell
    {
        public JobCommentCell()
        {
            InitializeComponent();
        }
    }
}
