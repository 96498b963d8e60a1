/*
 * Underlines every button in the required-items stack except the last one with nonzero height,
 * recomputed whenever the stack's size changes. The constructor subscribes once, and a flag makes
 * repeated subscribe or unsubscribe calls harmless.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Views
{
    public partial class JobDetailsView : ScrollView
    {
        private bool _subscribed;

        public StackLayout RequiredItems => requiredItems;

        public JobDetailsView() : base()
        {
            InitializeComponent();
            SubscribeToEvents();
        }

        private void RequiredItemsOnSizeChanged(object sender, System.EventArgs eventArgs)
        {
            EnsureRequiredItemsAreaAppearance();
        }

        private void EnsureRequiredItemsAreaAppearance()
        {
            // Every child is cast to FixedTitleButtonRequired, so a child of any other type throws
            // InvalidCastException.
            requiredItems.Children.ForEach(x => ((FixedTitleButtonRequired)x).IsUnderlined = true);

            // Zero-height children are skipped. If no child has height, all stay underlined.
            var lastControl = requiredItems.Children.LastOrDefault(x => x.Height > 0);
            if (lastControl == null)
                return;

            ((FixedTitleButtonRequired)lastControl).IsUnderlined = false;
        }

        public void SubscribeToEvents()
        {
            // Prevents attaching the handler twice.
            if (_subscribed)
                return;

            this.requiredItems.SizeChanged += RequiredItemsOnSizeChanged;
            _subscribed = true;
        }

        public void UnsubscribeFromEvents()
        {
            if (!_subscribed)
                return;

            this.requiredItems.SizeChanged -= RequiredItemsOnSizeChanged;
            _subscribed = false;
        }
    }
}
