/*
 * Validates an extended editor, re-checking on each text change, and reports valid only when its
 * binding context is a JhaFormViewModel that has safety issues.
 */
using System;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.ViewModels.Job;

namespace TelnoTor.Mobile.MelleMex.Behaviors
{
    internal class AdditionalEquipmentValidator : ValidationBehaviorBase<ExtendedEditor>
    {
        public override event EventHandler ValueChanged
        {
            add => control.TextChanged += Bindable_ValueChanged;
            remove => control.TextChanged -= Bindable_ValueChanged;
        }

        /// <summary>
        /// A null control or any other binding context counts as invalid.
        /// </summary>
        public override bool IsValid => (control?.BindingContext as JhaFormViewModel)?.JhaFormHasSafetyIssues ?? false;
    }
}
