/*
 * Turns native clicks and long clicks into the TapCommand and LongPressCommand set on the
 * Xamarin.Forms element through TouchEffect. If there is a native control, only long click is
 * wired on it. Otherwise the container gets both click and long click. Detaching unhooks the same
 * handlers.
 */
using System;
using Android.Views;
using TelnoTor.Mobile.MelleMex.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly: Xamarin.Forms.ExportEffect(typeof(TechPortal.Droid.Effects.AndroidTouchEffect), "TouchEffect")]
namespace TechPortal.Droid.Effects
{
    public class AndroidTouchEffect : PlatformEffect
    {
        /// <summary>
        /// Guards against double attach or double detach, so each handler is subscribed at most
        /// once.
        /// </summary>
        private bool _attached;

        protected override void OnAttached()
        {
            if (!_attached)
            {
                if (Control != null)
                {
                    Control.LongClickable = true;
                    Control.LongClick += OnLongClick;
                }
                else
                {
                    Container.LongClickable = true;
                    Container.LongClick += OnLongClick;
                    Container.Click += OnClick;
                }

                _attached = true;
            }
        }

        protected override void OnDetached()
        {
            if (_attached)
            {
                if (Control != null)
                {
                    Control.LongClickable = true;
                    Control.LongClick -= OnLongClick;
                }
                else
                {
                    Container.LongClickable = true;
                    Container.LongClick -= OnLongClick;
                    Container.Click -= OnClick;
                }

                _attached = false;
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            // The command and parameter are read from the element on every event, so later changes
            // take effect. A null command does nothing.
            TouchEffect.GetTapCommand(Element)?.Execute(TouchEffect.GetCommandParameter(Element));
        }

        private void OnLongClick(object sender, View.LongClickEventArgs e)
        {
            TouchEffect.GetLongPressCommand(Element)?.Execute(TouchEffect.GetCommandParameter(Element));
        }
    }
}
