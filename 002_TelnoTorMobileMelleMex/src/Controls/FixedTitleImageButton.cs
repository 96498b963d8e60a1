/*
 * Puts an image, with its source bound to ImageSource, into a title-plus-button row. AddColumns
 * lays out four columns: the title column, whose width SetTitleColumnWidth derives from
 * IsFixedTitleWidth, then a star column and two auto columns. CreateControl builds the Image,
 * binds it to this control and then hands over to the base.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    internal class FixedTitleImageButton : FixedTitleControlWithButtonBase<Image>
    {
         public static readonly BindableProperty ImageSourceProperty = 
            BindableProperty.Create
                (
                    nameof(ImageSource), 
                    typeof (FileImageSource), 
                    typeof (FixedTitleImageButton), 
                    defaultBindingMode: BindingMode.OneWay
                );
        
        public FileImageSource ImageSource
        {
            get => (FileImageSource) GetValue(ImageSourceProperty);
            set
            {
                // Static object.Equals also handles a null on either side, so clearing an already
                // null source is a no-op.
                if (Equals(ImageSource, value))
                    return;
                
                SetValue(ImageSourceProperty, value);
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        protected override void AddColumns()
        {
            ColumnDefinitions.Add(new ColumnDefinition{Width = SetTitleColumnWidth(IsFixedTitleWidth)});
            // The star column takes whatever width the title column and the two auto columns leave
            // over.
            ColumnDefinitions.Add(new ColumnDefinition{Width = GridLength.Star});
            ColumnDefinitions.Add(new ColumnDefinition{Width = GridLength.Auto});
            ColumnDefinitions.Add(new ColumnDefinition{Width = GridLength.Auto});
        }

        protected override void CreateControl()
        {
            Control = new Image
                {
                    BindingContext = this,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
            
            Control.SetBinding(Xamarin.Forms.Image.SourceProperty, nameof(ImageSource));
            
            // Runs last, after Control has been assigned and bound.
            base.CreateControl();
        }
    }
}
