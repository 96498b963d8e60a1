/*
 * A Xamarin.Forms list cell showing a label beside a checkmark image, with the label's text bound
 * by a property path chosen at runtime. Setting TextPropertyName raises a change notification,
 * which the OnPropertyChanged override answers by rebinding the label. Subclasses reach both views
 * through protected accessors.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseCheckImageTextCell : ViewCell
    {
        public BaseCheckImageTextCell()
        {
            InitializeComponent();
        }
        string textPropertyName;
        public string TextPropertyName
        {
            get
            {
                return textPropertyName;
            }
            set
            {
                // An ordinal match with the current path returns early, so reassigning the same
                // path neither notifies nor rebinds.
                if (string.Equals(textPropertyName, value, StringComparison.Ordinal))
                {
                    return;
                }

                textPropertyName = value;

                OnPropertyChanged(nameof(TextPropertyName));
            }
        }

        protected Controls.TextLabel LabelView => label;

        protected Image ImageView => checkmarkImage;

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(TextPropertyName))
            {
                // For example, setting "Name" binds the label's Text to the Name property of the
                // cell's binding context.
                label.SetBinding(Label.TextProperty, TextPropertyName);
            }
        }
    }
}
