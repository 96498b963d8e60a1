/*
 * Defines a Xamarin.Forms list cell whose layout comes from its XAML and exposes three bindable
 * properties for the XAML or the host list to bind: a flag and two commands. Each property's
 * wrapper reads and writes through its BindableProperty and skips the write when the new value
 * equals the current one.
 */
using TelnoTor.Mobile.MelleMex.Extensions;
using Shiny.Jobs;
using System;
using TechPortal.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Cells {
    /// <summary>
    /// Appointment list items.
    /// </summary>
    public partial class AppointmentCell : ViewCell {
        /// <summary>
        /// With OneWayToSource as the default mode, a binding on this property carries the cell's
        /// value out to the source instead of reading from it, and the value stays false until
        /// something writes it.
        /// </summary>
        public static readonly BindableProperty IsShowingScheduledPeriodProperty =
          BindableProperty.Create(propertyName: "IsShowingScheduledPeriod",
              returnType: typeof(bool),
              declaringType: typeof(AppointmentCell),
              defaultValue: false,
              defaultBindingMode: BindingMode.OneWayToSource);

    public bool IsShowingScheduledPeriod {
            get {
          return (bool)GetValue(IsShowingScheduledPeriodProperty);
            }
            set {
          // Returning early on an equal value means setting true when it is already true makes no
          // SetValue call and raises no change notification.
          if (IsShowingScheduledPeriod == value)
                    return;
          SetValue(IsShowingScheduledPeriodProperty, value);
          OnPropertyChanged(nameof(IsShowingScheduledPeriod));
            }
        }

        public static readonly BindableProperty DialCommandProperty =
          BindableProperty.Create(propertyName: "DialCommand",
              returnType: typeof(System.Windows.Input.ICommand),
              declaringType: typeof(AppointmentCell),
              defaultValue: default(System.Windows.Input.ICommand));

      public System.Windows.Input.ICommand DialCommand {
            get {
          return (System.Windows.Input.ICommand)GetValue(DialCommandProperty);
            }
            set {
          // object.Equals treats two nulls as equal, so assigning null to a command that was never
          // set does nothing.
          if (object.Equals(DialCommand, value))
                    return;
          SetValue(DialCommandProperty, value);
          OnPropertyChanged(nameof(DialCommand));
            }
        }
        public static readonly BindableProperty StartStopAppointmentCommandProperty =
          BindableProperty.Create(propertyName: "StartStopAppointmentCommand",
              returnType: typeof(System.Windows.Input.ICommand),
              declaringType: typeof(AppointmentCell),
              defaultValue: default(System.Windows.Input.ICommand));

        public System.Windows.Input.ICommand StartStopAppointmentCommand {
            get {
                return (System.Windows.Input.ICommand)GetValue(StartStopAppointmentCommandProperty);
            }
            set {
                if (object.Equals(StartStopAppointmentCommand, value))
                    return;
                SetValue(StartStopAppointmentCommandProperty, value);
                OnPropertyChanged(nameof(StartStopAppointmentCommand));
            }
        }
        /// <summary>
        /// InitializeComponent loads the XAML so the cell's child views exist once construction
        /// ends.
        /// </summary>
        public AppointmentCell() {
            InitializeComponent();
    }
  }
}
