/*
 * Wraps a named signature pad, Signature, and a clear button so a view model can bind the drawn
 * points, show a previously saved signature image and export the drawing as a Base64 PNG. Points
 * flow from the pad into SignaturePoints after each completed stroke, and back from
 * SignaturePoints into the pad when the binding changes or the layout changes.
 * IsClearButtonVisible is re-announced whenever IsBlank, IsEnabled or ExistingSignature changes. A
 * non-null ExistingSignature forces IsAllowedToSign to false, and clearing it sets the flag back
 * to true.
 */
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Resources;
using SignaturePad.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignaturePadControl : StackLayout
    {
        public static readonly BindableProperty ClearedCommandProperty =
            BindableProperty.Create(nameof(ClearedCommand), typeof(Command), typeof(SignaturePadControl));

        /// <summary>
        /// OneWayToSource: values set on this control are pushed to the bound source, never read
        /// from it.
        /// </summary>
        public static readonly BindableProperty IsBlankProperty =
            BindableProperty.Create(nameof(IsBlank), typeof(bool), typeof(SignaturePadControl), false, BindingMode.OneWayToSource);

        /// <summary>
        /// TwoWay. Values that arrive from the source are copied into the pad by
        /// SignaturePointsChanged.
        /// </summary>
        public static readonly BindableProperty SignaturePointsProperty =
            BindableProperty.Create(nameof(SignaturePoints),
                                    typeof(IEnumerable<Point>),
                                    typeof(SignaturePadControl),
                                    null,
                                    defaultBindingMode: BindingMode.TwoWay,
                                    propertyChanged: SignaturePointsChanged);

        public static readonly BindableProperty ExistingSignatureProperty =
            BindableProperty.Create(nameof(ExistingSignature), typeof(ImageSource), typeof(SignaturePadControl), null, BindingMode.TwoWay);

        /// <summary>
        /// Defaults to true. OnPropertyChanged sets it to false as soon as an existing signature
        /// image is assigned.
        /// </summary>
        public static readonly BindableProperty IsAllowedToSignProperty =
            BindableProperty.Create(nameof(IsAllowedToSign), typeof(bool), typeof(SignaturePadControl), true, BindingMode.OneWayToSource);

        public Command ClearedCommand
        {
            get => (Command)GetValue(ClearedCommandProperty);
            set
            {
                // The equality guard skips SetValue and the change notification when the command
                // is unchanged.
                if (Equals(ClearedCommand, value)) return;
                SetValue(ClearedCommandProperty, value);
                OnPropertyChanged(nameof(ClearedCommand));
            }
        }

        public bool IsBlank
        {
            get => (bool)GetValue(IsBlankProperty);
            set
            {
                if (IsBlank == value) return;
                SetValue(IsBlankProperty, value);
                OnPropertyChanged(nameof(IsClearButtonVisible));
                OnPropertyChanged(nameof(IsBlank));
            }
        }

        public IEnumerable<Point> SignaturePoints
        {
            get => (IEnumerable<Point>)GetValue(SignaturePointsProperty);
            set
            {
                if (Equals(SignaturePoints, value)) return;
                SetValue(SignaturePointsProperty, value);
                OnPropertyChanged(nameof(SignaturePoints));
            }
        }

        public ImageSource ExistingSignature
        {
            get => (ImageSource)GetValue(ExistingSignatureProperty);
            set
            {
                if (Equals(ExistingSignature, value)) return;
                SetValue(ExistingSignatureProperty, value);
                OnPropertyChanged(nameof(IsClearButtonVisible));
                OnPropertyChanged(nameof(ExistingSignature));
            }
        }

        public bool IsAllowedToSign
        {
            get => (bool)GetValue(IsAllowedToSignProperty);
            set
            {
                if (IsAllowedToSign == value) return;
                SetValue(IsAllowedToSignProperty, value);
                OnPropertyChanged(nameof(IsAllowedToSign));
            }
        }

        /// <summary>
        /// Leaves the pad untouched when it is not yet created, when the new value is not a point
        /// sequence, when it is the same reference as the pad's points, or when it is empty, so an
        /// empty list never clears a drawing.
        /// </summary>
        private static void SignaturePointsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var signaturePadControl = bindable as SignaturePadControl;

            if (signaturePadControl?.Signature == null) return;

            if (newValue is IEnumerable<Point> newPoints && signaturePadControl.Signature.Points != newPoints)
            {
                if (!newPoints.Any()) return;

                var newPointsList = newPoints.ToList();
                var countOfNewPoints = newPointsList.Count;
                var oldPointsList = signaturePadControl.Signature.Points?.ToList();
                // If the pad has no points, the null count never equals the new count, so the
                // points count as changed.
                var isPointsChanged = oldPointsList?.Count != countOfNewPoints;
                if (!isPointsChanged)
                {
                    // Equal counts trigger an element-by-element comparison. For example, 12 old
                    // and 12 new points that differ only at index 5 are marked changed and copied.
                    for (var i = 0; i < countOfNewPoints; i++)
                    {
                        if (newPointsList[i] != oldPointsList[i])
                        {
                            isPointsChanged = true;
                            break;
                        }
                    }
                }

                if (isPointsChanged)
                {
                    // ToList builds a new list, so the pad does not hold the source's collection.
                    signaturePadControl.Signature.Points = newPoints.ToList();
                }
            }
        }

        public SignaturePadControl()
        {
            InitializeComponent();

            // Makes bindings declared on the pad and the button resolve against this control's
            // properties.
            Signature.BindingContext = this;
            ClearButton.BindingContext = this;
            Signature.BackgroundImageView.HorizontalOptions = LayoutOptions.Center;
            Signature.BackgroundImageView.VerticalOptions = LayoutOptions.Center;

            // ValueChanged forwards to the pad's StrokeCompleted and Cleared events, so this
            // handler runs after every stroke and every clear.
            ValueChanged += SignaturePadControl_ValueChanged;
            LayoutChanged += SignaturePadControl_LayoutChanged;

        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||: the button shows when the control is enabled and not
        /// blank, or whenever an existing image is shown, even if the control is disabled.
        /// </summary>
        public bool IsClearButtonVisible => IsEnabled && !IsBlank || ExistingSignature != null;

        private async void SignaturePadControl_LayoutChanged(object sender, EventArgs e)
        {
            // After 400 ms, copies the bound points back into the pad on the UI thread. Nothing is
            // copied when there are no bound points.
            await Task.Delay(400);
            Device.BeginInvokeOnMainThread(() =>
            {
                if ((SignaturePoints?.Count() ?? 0) > 0)
                {
                    Signature.Points = SignaturePoints;
                }
            });
        }

        private void SignaturePadControl_ValueChanged(object sender, EventArgs e)
        {
            // A Cleared event leaves the pad empty, and this early return keeps SignaturePoints
            // unchanged.
            if (Signature.Points.Count() == 0) return;

            // Drawings of 10 points or fewer are discarded. A tap yielding 3 points resets the pad
            // to an empty list, while 11 or more points are published to SignaturePoints.
            if (Signature.Points.Count() > 10)
            {
                SignaturePoints = Signature.Points;
            }
            else
            {
                Signature.Points = new List<Point>();
            }
        }

        /// <summary>
        /// Returns null when the pad is blank, when no stream comes back, or when any exception is
        /// thrown. Exceptions are passed to ReportService instead of reaching the caller.
        /// </summary>
        public async Task<string> GetSignatureImageAsBase64StringAsync()
        {
            try
            {
                if (!Signature.IsBlank)
                {
                    var imageStream = await Signature.GetImageStreamAsync(SignatureImageFormat.Png, Color.Black, true, true);

                    if (imageStream != null)
                    {
                        // Rewinding to 0 makes the whole image get encoded, not just the bytes
                        // after the current position.
                        imageStream.Position = 0;
                        return BinaryHelper.StreamToBase64String(imageStream);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportService.Report(ex);
            }

            return null;
        }

        /// <summary>
        /// Custom accessors attach each handler to both pad events and detach it from both.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                Signature.StrokeCompleted += value;
                Signature.Cleared += value;
            }
            remove
            {
                Signature.StrokeCompleted -= value;
                Signature.Cleared -= value;
            }
        }

        /// <summary>
        /// Clears only after the user confirms. The pad is cleared first, then the existing image
        /// is dropped.
        /// </summary>
        private async void ClearButton_Clicked(object sender, EventArgs e)
        {
            var isClearButtonClicked = await PopupService.ShowDialog(Texts.SignaturePadClearSignature, Texts.SignaturePadDoYouWantToClearSignature, Texts.ButtonClear, Texts.ButtonNo);
            if (!isClearButtonClicked) return;
            Signature.Clear();
            ClearExistingSignature();
        }

        /// <summary>
        /// Does nothing when no image is set. Otherwise, setting the image to null refreshes the
        /// clear button, and signing is allowed again.
        /// </summary>
        private void ClearExistingSignature()
        {
            if (ExistingSignature == null)
            {
                return;
            }

            ExistingSignature = null;
            IsAllowedToSign = true;
        }

        /// <summary>
        /// Every property change passes through this method, including those raised by the setters
        /// above. The nested call for IsClearButtonVisible matches neither condition, so it does
        /// not recurse again.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsBlank) || propertyName == nameof(IsEnabled) || propertyName == nameof(ExistingSignature))
            {
                OnPropertyChanged(nameof(IsClearButtonVisible));
            }

            // Showing an existing image blocks new signing until that image is cleared.
            if (propertyName == nameof(ExistingSignature) && ExistingSignature != null)
            {
                IsAllowedToSign = false;
            }
        }

        /// <summary>
        /// The finalizer detaches the two handlers attached in the constructor.
        /// </summary>
        ~SignaturePadControl()
        {
            ValueChanged -= SignaturePadControl_ValueChanged;
            LayoutChanged -= SignaturePadControl_LayoutChanged;
        }
    }
}
