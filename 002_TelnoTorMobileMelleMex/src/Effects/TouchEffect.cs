/*
 * Lets XAML attach a tap command, a long-press command and their shared parameter to any bindable
 * element, and adds a RoutingEffect that hands them to the platform effect. The element sets the
 * attached properties, and the platform side reads them back through the static getters. The three
 * properties are independent, so an element may set only one command.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Effects
{
    /// <summary>
    /// Tap and long press on any element. The platform effect ("TechPortal.TouchEffect") runs the
    /// element's TapCommand and LongPressCommand with its CommandParameter.
    /// </summary>
    public class TouchEffect : RoutingEffect
    {
        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.CreateAttached("TapCommand", typeof(ICommand), typeof(TouchEffect), null);

        public static readonly BindableProperty LongPressCommandProperty =
            BindableProperty.CreateAttached("LongPressCommand", typeof(ICommand), typeof(TouchEffect), null);

        /// <summary>
        /// Typed as object, so any bound value reaches both commands as it is.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null);

        /// <summary>
        /// RoutingEffect resolves this id as resolution group plus effect name, so the platform
        /// effect must be exported under exactly this pair.
        /// </summary>
        public TouchEffect() : base("TechPortal.TouchEffect")
        {
        }

        /// <summary>
        /// Each getter returns null when nothing was set, which is the default given at creation.
        /// </summary>
        public static ICommand GetTapCommand(BindableObject view) => (ICommand)view.GetValue(TapCommandProperty);

        public static void SetTapCommand(BindableObject view, ICommand value) => view.SetValue(TapCommandProperty, value);

        public static ICommand GetLongPressCommand(BindableObject view) => (ICommand)view.GetValue(LongPressCommandProperty);

        public static void SetLongPressCommand(BindableObject view, ICommand value) => view.SetValue(LongPressCommandProperty, value);

        public static object GetCommandParameter(BindableObject view) => view.GetValue(CommandParameterProperty);

        public static void SetCommandParameter(BindableObject view, object value) => view.SetValue(CommandParameterProperty, value);
    }
}
