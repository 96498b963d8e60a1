/*
 * A button field whose extra view is an Image, with the image's source bound to the Marker file
 * image property.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class ImagedButtonMarkerField : ImagedButtonField<Image>
    {
        public FileImageSource Marker
        {
            get => (FileImageSource)GetValue(MarkerProperty);
            set
            {
                // Returns early when the new value equals the current one, so SetValue and the
                // extra change notification run only on a real change.
                if (Equals(Marker, value))
                    return;

                SetValue(MarkerProperty, value);
                OnPropertyChanged(nameof(Marker));
            }
        }

        protected override void CreateExtraView()
        {
            base.CreateExtraView();
            // Binds by the path Marker against the extra view's binding context, after the base
            // call has created ExtraView.
            ExtraView.SetBinding(Xamarin.Forms.Image.SourceProperty, nameof(Marker));
        }

        public static readonly BindableProperty MarkerProperty =
            BindableProperty.Create(nameof(Marker), typeof(FileImageSource), typeof(ImagedButtonMarkerField),
                defaultBindingMode: BindingMode.OneWay);
    }
}
