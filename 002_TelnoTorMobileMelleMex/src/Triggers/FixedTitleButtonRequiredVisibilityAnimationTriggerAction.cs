/*
 * Runs only when the control's IsValid equals IsVisible. It starts a 150 ms linear animation with
 * 16 ms frames, and each frame sets IsVisible to the opposite of IsValid, hiding valid controls
 * and showing invalid ones.
 */
using TelnoTor.Mobile.MelleMex.Controls;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Triggers
{
    internal class FixedTitleButtonRequiredVisibilityAnimationTriggerAction: TriggerAction<FixedTitleButtonRequired>
    {
        protected override void Invoke(FixedTitleButtonRequired sender)
        {
            if (sender.IsValid == sender.IsVisible)
            {
                sender.Animate("FixedTitleButtonRequiredVisibilityAnimationTriggerAction",
                    input =>
                    {
                        sender.IsVisible = !sender.IsValid;
                    }, 16, 150, easing: Easing.Linear);
            }
        }
    }
}
