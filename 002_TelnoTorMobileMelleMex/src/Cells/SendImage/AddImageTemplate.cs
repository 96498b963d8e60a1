/*
 * Draws a tappable square tile: a Grid holding a SkiaSharp canvas that paints a dashed rounded
 * border, with a button on top showing bound text and image. Taps anywhere on the grid run the
 * bindable Command. The canvas repaints when HeightRequest changes, sizing the square from that
 * height and the device screen density.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.Styles;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.SendImage
{
    internal class AddImageTemplate : Grid
    {
        private SKCanvasView _canvas;
        private ExtendedButton _button;
        private float _strokeWidth = 4.0f;

        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof (ICommand), typeof (AddImageTemplate), null,
            BindingMode.OneWay);

        public AddImageTemplate()
        {
            // The recognizer's binding context is this control, so its "Command" path resolves to
            // this control's Command property rather than to the inherited data context.
            var tapRecognizer = new TapGestureRecognizer
            {
                BindingContext = this
            };

            tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "Command");

            this.Style = AppStyles.GetStyle<Grid>();
            this.GestureRecognizers.Add(tapRecognizer);

            _canvas = new SKCanvasView();
            _canvas.PaintSurface += this.OnCanvasViewPaintSurface;

            // InputTransparent lets taps on the button reach the grid's recognizer.
            _button = new ExtendedButton {InputTransparent = true};
            // Text and image bind against the inherited BindingContext, unlike the recognizer.
            _button.SetBinding(Button.TextProperty, "TemplateText");
            _button.SetBinding(Button.ImageSourceProperty, "TemplateImage");


            Children.Add(_canvas);
            Children.Add(_button);
        }

        ~AddImageTemplate()
        {
            _canvas.PaintSurface -= this.OnCanvasViewPaintSurface;
        }

        public ICommand Command
        {
            get
            {
                return (ICommand) GetValue(CommandProperty);
            }
            set
            {
                // Equal values return early without setting or raising a change.
                if (object.Equals(Command, value))
                {
                    return;
                }
                SetValue(CommandProperty, value);
                this.OnPropertyChanged("Command");
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only height changes repaint, because the drawn size comes from HeightRequest alone.
            if (propertyName == VisualElement.HeightRequestProperty.PropertyName)
            {
                _canvas.InvalidateSurface();
            }
        }

        private void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            var canvas = args.Surface.Canvas;
            canvas.Clear();

            var paint = new SKPaint()
            {
                Style = SKPaintStyle.Stroke,
                Color = AppStyles.ColorSet.BlueLight.ToSKColor(),
                StrokeWidth = _strokeWidth,
                StrokeCap = SKStrokeCap.Round,
                PathEffect =
                SKPathEffect.CreateDash(new float[] { 20, 20 }, 10)
            };


            float screenDensity = DependencyService.Get<IInfoService>().DeviceScreenDensity;
            // Half the stroke is inset so the border stays inside the surface: with stroke 4,
            // density 2 and HeightRequest 60, the inset is 4 px and the side 120 - 8 = 112 px,
            // spanning 4 to 116.
            var halfStrokeWidthInPixels = _strokeWidth / 2 * screenDensity;
            var buttonSizeInPixels = (float)HeightRequest * screenDensity - 2 * halfStrokeWidthInPixels;
            canvas.DrawRoundRect(halfStrokeWidthInPixels, halfStrokeWidthInPixels, buttonSizeInPixels, buttonSizeInPixels, 10f, 10f, paint);
        }
    }
}
