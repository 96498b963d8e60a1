/*
 * A grid cell layout that stretches its separator element across every column defined at the time
 * it is set.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnderlinedGridCellLayout
    {
        public UnderlinedGridCellLayout()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Once set to false, this flag stays false, so the span is applied only once.
        /// </summary>
        private bool isColumnSpanNotSet = true;
        protected override void OnAdded(View view)
        {
            base.OnAdded(view);
            // The span is set on the first child addition that runs once separator is non-null,
            // using the column count at that moment. For example, with 3 columns the separator
            // spans 3, and columns added later do not widen it.
            if (separator != null && isColumnSpanNotSet)
            {
                SetColumnSpan(separator, ColumnDefinitions.Count);
                isColumnSpanNotSet = false;
            }
        }
    }
}
