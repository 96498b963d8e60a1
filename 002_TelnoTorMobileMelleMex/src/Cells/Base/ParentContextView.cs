/*
 * A view built on CommandView that carries a second binding context, ParentBindingContext, beside
 * its own, so bindings can reach an object other than the view's own context. The value lives in a
 * bindable property that is null by default and binds two-way unless a binding says otherwise.
 */
using System;

using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
    public class ParentContextView : CommandView, IParentContextViewCell
    {
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set
            {
                // Setting an equal value (by object.Equals, so null over null counts as equal)
                // returns early and raises no notification.
                if (object.Equals(ParentBindingContext, value)) return;

                SetValue(ParentBindingContextProperty, value);
                OnPropertyChanged(nameof(ParentBindingContext));
            }
        }

        public ParentContextView()
        {
        }

        // using bindable property to gain access to TelnoTor.Mobilecontrol.ParentBindingContext
        public static BindableProperty ParentBindingContextProperty =
          BindableProperty.Create(
            propertyName: nameof(ParentBindingContext),
            returnType: typeof(object),
            declaringType: typeof(ParentContextViewCell),
            defaultValue: default(object),
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: null,
            propertyChanged: null,
            propertyChanging: null,
            coerceValue: null,
            defaultValueCreator: null);
    }
}
