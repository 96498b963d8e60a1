/*
 * Provides a Xamarin.Forms field control whose inner button takes its Command and CommandParameter
 * from same-named properties of the control, and whose ViewStatus switches the control among
 * shown, dimmed and hidden states. The abstract generic subclass adds a TView, built in its
 * constructor and inserted into Children, whose visibility follows IsExtraViewVisible. The order
 * of constructor calls matters: the XAML must load before the button bindings are made, and the
 * extra view must exist before it is inserted.
 */
using TelnoTor.Mobile.MelleMex.Helpers;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagedButtonField : ImagedField
    {
        #region -- Public properties --

        public static readonly BindableProperty IsButtonVisibleProperty =
            BindableProperty.Create("IsButtonVisible", typeof(bool), typeof(ImagedButtonField),
            true, BindingMode.TwoWay);

        /// <summary>
        /// Equal values are skipped; otherwise SetValue fires ViewStatusChanged, which sets Opacity
        /// and IsEnabled to match.
        /// </summary>
        public ViewStatus ViewStatus
        {
            get { return (ViewStatus)GetValue(ViewStatusProperty); }
            set
            {
                if (ViewStatus == value)
                    return;
                SetValue(ViewStatusProperty, value);
                OnPropertyChanged(nameof(ViewStatus));
            }
        }

        public static readonly BindableProperty ViewStatusProperty =
            BindableProperty.Create("ViewStatus", typeof(ViewStatus), typeof(ImagedButtonField),
            ViewStatus.Default, BindingMode.TwoWay, propertyChanged: ViewStatusChanged);

        public bool IsButtonVisible
        {
            get { return (bool)GetValue(IsButtonVisibleProperty); }
            set
            {
                if (IsButtonVisible == value)
                    return;
                SetValue(IsButtonVisibleProperty, value);
                OnPropertyChanged(nameof(IsButtonVisible));
            }
        }

        #endregion

        public ImagedButtonField()
        {
            // InitializeComponent creates the XAML-named button, so it must come first; otherwise
            // the null guard in BindToCommandProperty returns and no command is bound.
            InitializeComponent();
            BindToCommandProperty();
        }

        #region -- Overrides --

        protected override void BindToCommandProperty()
        {
            if (button == null)
                return;

            // Bind it on the button, so it will detect the changes from the parents
            button.BindingContext = this;
            // The path "Command" resolves against this control, because its BindingContext was set
            // to the control just above.
            button.SetBinding(Button.CommandProperty, "Command");
            button.SetBinding(Button.CommandParameterProperty, "CommandParameter");
        }

        #endregion

        #region -- Private helpers --

        private static void ViewStatusChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            ImagedButtonField ibf = (ImagedButtonField)bindable;
            // For example, Inactive gives Opacity 0.4 and disables input. Invisible sets Opacity
            // to 0 without touching IsVisible, so the control keeps its layout space. Any other
            // value leaves Opacity and IsEnabled unchanged.
            switch ((ViewStatus)newValue)
            {
                case ViewStatus.Default:
                    ibf.Opacity = 1;
                    ibf.IsEnabled = true;
                    break;
                case ViewStatus.Inactive:
                    ibf.Opacity = 0.4;
                    ibf.IsEnabled = false;
                    break;
                case ViewStatus.Invisible:
                    ibf.Opacity = 0;
                    ibf.IsEnabled = false;
                    break;
            }
        }

        #endregion
    }

    internal abstract class ImagedButtonField<TView> : ImagedButtonField
        where TView : View, new()
    {
        #region -- Public properties --

        public static readonly BindableProperty IsExtraViewVisibleProperty =
            BindableProperty.Create("IsExtraViewVisible", typeof(bool), typeof(ImagedButtonField<TView>),
            false, BindingMode.TwoWay);

        public bool IsExtraViewVisible
        {
            get { return (bool)GetValue(IsExtraViewVisibleProperty); }
            set
            {
                if (IsExtraViewVisible == value)
                    return;
                SetValue(IsExtraViewVisibleProperty, value);
                OnPropertyChanged(nameof(IsExtraViewVisible));
            }
        }

        public TView ExtraView
        {
            get { return extraView; }
            set
            {
                if (Equals(extraView, value))
                    return;
                extraView = value;
                OnPropertyChanged(nameof(ExtraView));
            }
        }

        #endregion

        private TView extraView;

        /// <summary>
        /// CreateExtraView is virtual and runs during base construction, so an override runs before
        /// its own class's constructor body. The override must set ExtraView, since that view is
        /// inserted next. Insert at index 2 needs Children to already hold at least two views.
        /// </summary>
        protected ImagedButtonField()
        {
            CreateExtraView();
            Children.Insert(2, ExtraView);
        }

        // By default, create a TView object
        // with IsVisible bound to this object's IsExtraViewVisible
        protected virtual void CreateExtraView()
        {
            var extraView = new TView();
            extraView.BindingContext = this;
            ExtraView = extraView;
            // IsExtraViewVisible defaults to false, so the extra view stays hidden until that
            // property is set.
            ExtraView.SetBinding(IsVisibleProperty, new Binding("IsExtraViewVisible"));
        }
    }
}
