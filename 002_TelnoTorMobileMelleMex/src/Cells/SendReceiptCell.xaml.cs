/*
 * Tapping a send-receipt list cell toggles its checkbox and then asks the parent view model to
 * refresh; the constructor widens the cell's grid with auto-sized columns.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;

namespace TelnoTor.Mobile.MelleMex.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    // ReSharper disable once RedundantExtendsListEntry
    public partial class SendReceiptCell : TelnoTor.Mobile.MelleMex.Cells.Base.ParentContextViewCell
    {
        public SendReceiptCell()
        {
            InitializeComponent();

            layout2.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = GridLength.Auto });
            layout2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The span is read after both insertions, so the first child covers the added columns:
            // one column in the markup gives a span of three.
            layout2.Children.FirstOrDefault().SetValue(Grid.ColumnSpanProperty, layout2.ColumnDefinitions.Count);
        }

        protected override void OnTapped()
        {
            base.OnTapped();

            checkbox.IsChecked = !checkbox.IsChecked;

            var vm = ParentBindingContext as SendReceiptViewModel;

            // The cast yields null for any other parent context, so no refresh happens.
            vm?.RefreshView();
            
        }
    }
}
