/*
 * Treats a signature pad as valid only when a control is attached and not blank; change
 * subscriptions pass straight to that control.
 */
using System;
using TelnoTor.Mobile.MelleMex.Controls;

namespace TelnoTor.Mobile.MelleMex.Behaviors
{
    public class SignaturePadValidator : ValidationBehaviorBase<SignaturePadControl>
    {
        public override bool IsValid => control?.IsBlank == false;

        public override event EventHandler ValueChanged
        {
            add => control.ValueChanged += value;
            remove => control.ValueChanged -= value;
        }
    }
}
