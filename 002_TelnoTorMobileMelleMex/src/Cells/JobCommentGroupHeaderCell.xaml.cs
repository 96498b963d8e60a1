/*
 * ViewCell whose content is built from compiled XAML when the constructor calls
 * InitializeComponent, before the cell is used.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobCommentGroupHeaderCell : ViewCell
    {
        public JobCommentGroupHeaderCell()
        {
            InitializeComponent();
        }
    }
}
