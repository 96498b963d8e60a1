/*
 * Group header cell loaded from compiled XAML, plus a view that binds its title to the job number
 * and its counter to the comment count of the binding context.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiteJobGroupHeaderCell : ViewCell
    {
        public SiteJobGroupHeaderCell()
        {
            InitializeComponent();
        }
    }

    class SiteJobCellView : FixedTitleWithLabelAndButton
    {
        public SiteJobCellView()
        {
            // The button takes no touches, so they pass through to what lies beneath it.
            ButtonControl.InputTransparent = true;
            IsCounterVisible = true;

            // A JobNo of 42 shows as "#42".
            SetBinding(TitleProperty, new Binding("Job.JobNo", stringFormat: "#{0}"));
            SetBinding(CounterTextProperty, new Binding("CommentsCount"));
        }

    }
}
