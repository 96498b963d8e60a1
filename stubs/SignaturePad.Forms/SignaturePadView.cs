// Stand-in for SignaturePad.Forms (package Xamarin.Controls.SignaturePad.Forms): a pad to sign on. It keeps the
// strokes drawn on it (each a list of points), tells when a stroke is completed or the pad cleared (its event and
// its ClearedCommand), and draws the strokes into an image with SkiaSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SkiaSharp;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public class SignaturePadView : Grid
    {
        /// <summary>
        /// In Points, the strokes follow one another with this point between them.
        /// </summary>
        static readonly Point StrokeSeparator = Point.Zero;

        const float StrokeWidth = 2f;

        readonly List<List<Point>> strokes = new List<List<Point>>();

        public static readonly BindableProperty IsBlankProperty =
            BindableProperty.Create(nameof(IsBlank), typeof(bool), typeof(SignaturePadView), true, BindingMode.OneWayToSource);

        public static readonly BindableProperty ClearedCommandProperty =
            BindableProperty.Create(nameof(ClearedCommand), typeof(ICommand), typeof(SignaturePadView));

        public static readonly BindableProperty BackgroundImageProperty =
            BindableProperty.Create(nameof(BackgroundImage), typeof(ImageSource), typeof(SignaturePadView),
                propertyChanged: (bindable, oldValue, newValue) => ((SignaturePadView)bindable).BackgroundImageView.Source = (ImageSource)newValue);

        public SignaturePadView()
        {
            BackgroundImageView = new Image();
            Children.Add(BackgroundImageView);
        }

        public event EventHandler StrokeCompleted;

        public event EventHandler Cleared;

        public Image BackgroundImageView { get; }

        public bool IsBlank
        {
            get => (bool)GetValue(IsBlankProperty);
            private set => SetValue(IsBlankProperty, value);
        }

        public ICommand ClearedCommand
        {
            get => (ICommand)GetValue(ClearedCommandProperty);
            set => SetValue(ClearedCommandProperty, value);
        }

        public ImageSource BackgroundImage
        {
            get => (ImageSource)GetValue(BackgroundImageProperty);
            set => SetValue(BackgroundImageProperty, value);
        }

        public Color StrokeColor { get; set; } = Color.Black;

        public Color SignatureLineColor { get; set; }

        public double SignatureLineWidth { get; set; }

        public string CaptionText { get; set; }

        public Color CaptionTextColor { get; set; }

        public double CaptionFontSize { get; set; }

        public string PromptText { get; set; }

        public Color PromptTextColor { get; set; }

        public string ClearText { get; set; }

        /// <summary>
        /// The points of every stroke, the strokes parted by Point.Zero. Setting them puts those strokes on the pad.
        /// </summary>
        public IEnumerable<Point> Points
        {
            get => strokes.SelectMany((stroke, i) => i == 0 ? stroke : new[] { StrokeSeparator }.Concat(stroke)).ToList();
            set
            {
                strokes.Clear();
                var stroke = new List<Point>();
                foreach (var point in value ?? Enumerable.Empty<Point>())
                {
                    if (point == StrokeSeparator)
                    {
                        if (stroke.Count > 0) strokes.Add(stroke);
                        stroke = new List<Point>();
                    }
                    else
                    {
                        stroke.Add(point);
                    }
                }
                if (stroke.Count > 0) strokes.Add(stroke);
                IsBlank = strokes.Count == 0;
            }
        }

        /// <summary>
        /// What a finger drawing on the pad does: the stroke is added and StrokeCompleted raised.
        /// </summary>
        public void AddStroke(IEnumerable<Point> stroke)
        {
            var points = stroke?.ToList();
            if (points == null || points.Count == 0 || !IsEnabled)
                return;

            strokes.Add(points);
            IsBlank = false;
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            strokes.Clear();
            IsBlank = true;
            Cleared?.Invoke(this, EventArgs.Empty);
            ClearedCommand?.Execute(null);
        }

        /// <summary>
        /// The strokes drawn in the stroke colour on a transparent ground. Cropped, the image holds just the
        /// strokes; else it is the pad's size. The aspect ratio is kept either way, as the image is not
        /// scaled. Null when the pad is blank.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, Color strokeColor, bool shouldCrop, bool keepAspectRatio)
        {
            if (strokes.Count == 0)
                return Task.FromResult<Stream>(null);

            var all = strokes.SelectMany(s => s).ToList();
            var margin = StrokeWidth;
            var left = shouldCrop ? all.Min(p => p.X) - margin : 0;
            var top = shouldCrop ? all.Min(p => p.Y) - margin : 0;
            var right = shouldCrop || Width <= 0 ? all.Max(p => p.X) + margin : Width;
            var bottom = shouldCrop || Height <= 0 ? all.Max(p => p.Y) + margin : Height;

            var info = new SKImageInfo((int)Math.Ceiling(right - left), (int)Math.Ceiling(bottom - top));
            using (var surface = SKSurface.Create(info))
            using (var paint = new SKPaint
            {
                Color = new SKColor((byte)(strokeColor.R * 255), (byte)(strokeColor.G * 255), (byte)(strokeColor.B * 255), (byte)(strokeColor.A * 255)),
                Style = SKPaintStyle.Stroke,
                StrokeWidth = StrokeWidth,
                StrokeCap = SKStrokeCap.Round,
                StrokeJoin = SKStrokeJoin.Round,
                IsAntialias = true
            })
            {
                var canvas = surface.Canvas;
                canvas.Clear(SKColors.Transparent);
                canvas.Translate((float)-left, (float)-top);
                foreach (var stroke in strokes)
                {
                    if (stroke.Count == 1)
                    {
                        canvas.DrawPoint((float)stroke[0].X, (float)stroke[0].Y, paint);
                        continue;
                    }

                    using (var path = new SKPath())
                    {
                        path.MoveTo((float)stroke[0].X, (float)stroke[0].Y);
                        foreach (var point in stroke.Skip(1))
                            path.LineTo((float)point.X, (float)point.Y);
                        canvas.DrawPath(path, paint);
                    }
                }

                using (var image = surface.Snapshot())
                using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    var stream = new MemoryStream();
                    data.SaveTo(stream);
                    stream.Position = 0;
                    return Task.FromResult<Stream>(stream);
                }
            }
        }
    }
}
