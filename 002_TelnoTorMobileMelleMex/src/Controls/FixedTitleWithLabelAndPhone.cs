/*
 * Shows a button that dials the bound phone number, enabled only when the number is non-blank and
 * contains no "@". The validator on PhoneNumberProperty updates IsButtonEnabled on every set.
 * CreateButtonControl swaps the inherited command bindings for a throttled command from the parent
 * page's view model; it dials the current PhoneNumber and uses IsButtonEnabled as its can-execute
 * check.
 */
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Helpers;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class FixedTitleWithLabelAndPhone : FixedTitleWithLabelAndButton
    {
        #region Properties

        public static readonly BindableProperty PhoneNumberProperty = BindableProperty.Create(nameof(PhoneNumber), typeof(string), typeof(FixedTitleWithLabelAndPhone), null, BindingMode.OneWay, ValidateValue);
        public string PhoneNumber
        {
            get => (string)GetValue(PhoneNumberProperty);
            set
            {
                // Ordinal comparison skips SetValue and the extra change notification when the
                // value is unchanged, null to null included.
                if (string.Equals(PhoneNumber, value, StringComparison.Ordinal)) return;
                SetValue(PhoneNumberProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion
        #region Methods

        protected override void CreateButtonControl()
        {
            base.CreateButtonControl();
            // The inherited bindings are removed so they cannot overwrite the dial command
            // assigned below.
            ButtonControl.RemoveBinding(Xamarin.Forms.Button.CommandProperty);
            ButtonControl.RemoveBinding(Xamarin.Forms.Button.CommandParameterProperty);
            AsyncHelper.WaitForConditionAsync(() =>
            {
                return BindingContext == null || Parent == null;
            }, () =>
            {
                // With no parent page view model the null-conditional leaves Command null;
                // PhoneNumber is read when the command runs.
                ButtonControl.Command = ElementHelper.GetParentPageViewModel(this)?.GetThrottledCommand(new Func<Task>(async () => { await DialHelper.Dial(PhoneNumber); }), () => { return IsButtonEnabled; });
            });
       
        }
        #endregion
        #region Constructors/Destructors

        public FixedTitleWithLabelAndPhone() { }

        private static bool ValidateValue(BindableObject bindable, object value)
        {
            string givenValue = (string)value;
            if (bindable is FixedTitleWithLabelAndPhone validationView)
            {
                validationView.IsButtonEnabled = !(string.IsNullOrWhiteSpace(givenValue) || givenValue.Contains("@"));
            }
            // Returning true means no value is ever rejected; the method runs only for the side
            // effect above.
            return true;
        }
        #endregion
    }
}
