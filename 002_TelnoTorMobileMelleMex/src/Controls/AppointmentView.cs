/*
 * Shows one time-off appointment from its binding context, a TimeOffAppointmentUiModel, as a stack
 * of four rows: icon, type and finished mark; the period; who scheduled it, with a dial button;
 * and the start/stop button. Data comes from the model through ordinary bindings, while the two
 * commands and HasShowActionButton are bound to this view itself. The period toggle is the one
 * piece of state that goes the other way: IsShowingScheduledPeriod lives on the view and is copied
 * into the model's IsShowingScheduledTime whenever the flag or the binding context changes.
 */
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Models.UI;
using TelnoTor.Mobile.MelleMex.Resources;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    /// <summary>
    /// An appointment (its binding context): type, period, who scheduled it with a dial button, and
    /// a start/stop button. A tap on the period switches between the actual and the scheduled
    /// period; IsShowingScheduledPeriod tells which one is shown.
    /// </summary>
    public class AppointmentView : StackLayout
    {
        /// <summary>
        /// Bound with source this in the constructor, so the page sets the command on the view
        /// while the binding context stays the appointment; the dial button passes the model's
        /// ScheduledByPhone to it.
        /// </summary>
        public static readonly BindableProperty DialCommandProperty =
            BindableProperty.Create(nameof(DialCommand), typeof(ICommand), typeof(AppointmentView), null, BindingMode.OneWay);

        /// <summary>
        /// Run by the start/stop button with the whole appointment model as its parameter.
        /// </summary>
        public static readonly BindableProperty StartStopAppointmentCommandProperty =
            BindableProperty.Create(nameof(StartStopAppointmentCommand), typeof(ICommand), typeof(AppointmentView), null, BindingMode.OneWay);

        /// <summary>
        /// The callback pushes every change into the current model; Xamarin.Forms calls it only
        /// when the value actually changes, not for the false default.
        /// </summary>
        public static readonly BindableProperty IsShowingScheduledPeriodProperty =
            BindableProperty.Create(nameof(IsShowingScheduledPeriod), typeof(bool), typeof(AppointmentView), false, BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((AppointmentView)bindable).ApplyShowingScheduledPeriod());

        /// <summary>
        /// Defaults to true; false hides the whole action area, whatever the model's
        /// CanBeStartedStopped says.
        /// </summary>
        public static readonly BindableProperty HasShowActionButtonProperty =
            BindableProperty.Create(nameof(HasShowActionButton), typeof(bool), typeof(AppointmentView), true, BindingMode.OneWay);

        public ICommand DialCommand
        {
            get => (ICommand)GetValue(DialCommandProperty);
            set
            {
                // An equal value returns early, so setting the same command again raises no
                // property change.
                if (Equals(DialCommand, value)) return;
                SetValue(DialCommandProperty, value);
                OnPropertyChanged(nameof(DialCommand));
            }
        }

        public ICommand StartStopAppointmentCommand
        {
            get => (ICommand)GetValue(StartStopAppointmentCommandProperty);
            set
            {
                if (Equals(StartStopAppointmentCommand, value)) return;
                SetValue(StartStopAppointmentCommandProperty, value);
                OnPropertyChanged(nameof(StartStopAppointmentCommand));
            }
        }

        public bool IsShowingScheduledPeriod
        {
            get => (bool)GetValue(IsShowingScheduledPeriodProperty);
            set
            {
                if (IsShowingScheduledPeriod == value) return;
                SetValue(IsShowingScheduledPeriodProperty, value);
                OnPropertyChanged(nameof(IsShowingScheduledPeriod));
            }
        }

        public bool HasShowActionButton
        {
            get => (bool)GetValue(HasShowActionButtonProperty);
            set
            {
                if (HasShowActionButton == value) return;
                SetValue(HasShowActionButtonProperty, value);
                OnPropertyChanged(nameof(HasShowActionButton));
            }
        }

        public AppointmentView()
        {
            Padding = Dimensions.ListViewCellPadding;
            BackgroundColor = AppStyles.ColorSet.MainSecondaryColor;

            var icon = new Image { WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center };
            icon.SetBinding(Image.SourceProperty, nameof(TimeOffAppointmentUiModel.IconName));

            var type = new TextLabel { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
            type.SetBinding(Label.TextProperty, nameof(TimeOffAppointmentUiModel.TimeOffType));

            var finished = new Image { Source = "done", VerticalOptions = LayoutOptions.Center };
            finished.SetBinding(IsVisibleProperty, nameof(TimeOffAppointmentUiModel.IsFinishedIconVisible));

            var period = new Label();
            period.SetBinding(Label.TextProperty, nameof(TimeOffAppointmentUiModel.Period));
            period.SetBinding(Label.TextColorProperty, nameof(TimeOffAppointmentUiModel.StateColor));
            var periodTap = new TapGestureRecognizer();
            // A tap flips the view's flag, and the property callback then hands the new value to
            // the model, so two taps return to the first period.
            periodTap.Tapped += (sender, e) => IsShowingScheduledPeriod = !IsShowingScheduledPeriod;
            period.GestureRecognizers.Add(periodTap);

            var scheduledBy = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
            scheduledBy.SetBinding(Label.TextProperty, nameof(TimeOffAppointmentUiModel.ScheduledBy));

            var dial = new ExtendedButton
            {
                Style = AppStyles.GetStyle(StyleKeys.FixedButtonStyle),
                ImageSource = ImageKeys.Phone.ThemizeImage()
            };
            // The explicit source is needed because the binding context is the appointment model;
            // without it the binding would look for DialCommand on the model.
            dial.SetBinding(Button.CommandProperty, new Binding(nameof(DialCommand), source: this));
            dial.SetBinding(Button.CommandParameterProperty, nameof(TimeOffAppointmentUiModel.ScheduledByPhone));

            var phoneRow = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { scheduledBy, dial } };
            phoneRow.SetBinding(IsVisibleProperty, nameof(TimeOffAppointmentUiModel.IsPhoneCellVisible));

            var startStop = new BorderButton { Text = Texts.ActionTitleConstAppointmentInOut };
            startStop.SetBinding(Button.CommandProperty, new Binding(nameof(StartStopAppointmentCommand), source: this));
            // The "." path passes the binding context itself, so the command receives the
            // TimeOffAppointmentUiModel being shown.
            startStop.SetBinding(Button.CommandParameterProperty, ".");
            startStop.SetBinding(IsVisibleProperty, nameof(TimeOffAppointmentUiModel.CanBeStartedStopped));

            // The button sits in a wrapper so that two visibility rules combine: the wrapper
            // follows HasShowActionButton on this view and the button follows CanBeStartedStopped
            // on the model, and both must be true for the button to show.
            var actionArea = new ContentView { Content = startStop };
            actionArea.SetBinding(IsVisibleProperty, new Binding(nameof(HasShowActionButton), source: this));

            Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, type, finished } });
            Children.Add(period);
            Children.Add(phoneRow);
            Children.Add(actionArea);
        }

        /// <summary>
        /// A new model arrives with its own IsShowingScheduledTime; copying the view's flag into it
        /// keeps what the model shows in step with the toggle that the view holds.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ApplyShowingScheduledPeriod();
        }

        /// <summary>
        /// Does nothing while the binding context is null or of another type, so the flag can be
        /// set before a model is bound and is applied once one is.
        /// </summary>
        private void ApplyShowingScheduledPeriod()
        {
            if (BindingContext is TimeOffAppointmentUiModel appointment)
            {
                appointment.IsShowingScheduledTime = IsShowingScheduledPeriod;
            }
        }
    }
}
