/*
 * A list cell holding a second binding context, ParentBindingContext, beside its own. The value is
 * stored in a bindable property that is null by default and binds two-way unless a binding says
 * otherwise, matching ParentContextView at cell level.
 */
using System;

using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Cells.Base
{
    public class ParentContextViewCell : ViewCell, IParentContextViewCell
    {
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set
            {
                // Equal values, including null over null, leave the property untouched and raise
                // nothing.
                if(object.Equals(ParentBindingContext, value)) return;

                SetValue(ParentBindingContextProperty, value);
                OnPropertyChanged(nameof(ParentBindingContext));
            }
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
