/*
 * An ExtendedPicker with five added bindable properties and a public InvalidateMeasure: a maximum
 * text length, a separator flag, a free-entry flag, and a command for showing items along with its
 * parameter. Each property follows one pattern. A static BindableProperty holds the value, and the
 * CLR wrapper reads it with GetValue and writes it with SetValue only when the new value differs.
 * Every property defaults to TwoWay binding, so a binding declared without a mode also pushes
 * values set on the control back to its source.
 */
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public class MultilineTextPicker : ExtendedPicker
    {
        #region *** Properties ***
        #region MaxTextLength
        public int MaxTextLength
        {
            get
            {
                return (int)GetValue(MaxTextLengthProperty);
            }
            // The inequality check skips SetValue when the value is unchanged; for example,
            // setting 10 twice stores it once. A binding writes through MaxTextLengthProperty
            // directly and never passes through this setter, so logic added here does not run for
            // bound values.
            set
            {
                if (MaxTextLength != value)
                {
                    SetValue(MaxTextLengthProperty, value);
                    OnPropertyChanged(nameof(MaxTextLength));
                }
            }
        }

        /// <summary>
        /// Defaults to -1 until set; callers reading it must handle that value as well as real
        /// lengths.
        /// </summary>
        public static readonly BindableProperty MaxTextLengthProperty = BindableProperty.Create(
            propertyName: nameof(MaxTextLength),
            returnType: typeof(int),
            declaringType: typeof(MultilineTextPicker),
            defaultValue: -1,
            defaultBindingMode: BindingMode.TwoWay);
        #endregion MaxTextLength

        #region IsSeparatorVisible
        public bool IsSeparatorVisible
        {
            get
            {
                return (bool)GetValue(IsSeparatorVisibleProperty);
            }
            set
            {
                if (IsSeparatorVisible != value)
                {
                    SetValue(IsSeparatorVisibleProperty, value);
                    OnPropertyChanged(nameof(IsSeparatorVisible));
                }
            }
        }

        /// <summary>
        /// Defaults to false, so a new picker starts with this flag off unless it is set or bound.
        /// </summary>
        public static readonly BindableProperty IsSeparatorVisibleProperty = BindableProperty.Create(
            propertyName: nameof(IsSeparatorVisible),
            returnType: typeof(bool),
            declaringType: typeof(MultilineTextPicker),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay);
        #endregion IsSeparatorVisible

        #region IsFreeEntryEnabled
        public bool IsFreeEntryEnabled
        {
            get
            {
                return (bool)GetValue(IsFreeEntryEnabledProperty);
            }
            set
            {
                if (IsFreeEntryEnabled != value)
                {
                    SetValue(IsFreeEntryEnabledProperty, value);
                    OnPropertyChanged(nameof(IsFreeEntryEnabled));
                }
            }
        }

        /// <summary>
        /// Defaults to true, the only one of the two bool flags that starts on.
        /// </summary>
        public static readonly BindableProperty IsFreeEntryEnabledProperty = BindableProperty.Create(
            propertyName: nameof(IsFreeEntryEnabled),
            returnType: typeof(bool),
            declaringType: typeof(MultilineTextPicker),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay);
        #endregion IsFreeEntryEnabled

        #region ShowItemsCommand
        public ICommand ShowItemsCommand
        {
            get
            {
                return (ICommand)GetValue(ShowItemsCommandProperty);
            }
            // The static object.Equals treats two nulls as equal. Otherwise it calls the current
            // command's Equals, which compares references unless the command type overrides it.
            set
            {
                if (!Equals(ShowItemsCommand, value))
                {
                    SetValue(ShowItemsCommandProperty, value);
                    OnPropertyChanged(nameof(ShowItemsCommand));
                }
            }
        }

        public static readonly BindableProperty ShowItemsCommandProperty = BindableProperty.Create(
            propertyName: nameof(ShowItemsCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(MultilineTextPicker),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);
        #endregion ShowItemsCommand

        #region ShowItemsCommandParameter
        public object ShowItemsCommandParameter
        {
            get
            {
                return (object)GetValue(ShowItemsCommandParameterProperty);
            }
            set
            {
                if (!Equals(ShowItemsCommandParameter, value))
                {
                    SetValue(ShowItemsCommandParameterProperty, value);
                    OnPropertyChanged(nameof(ShowItemsCommandParameter));
                }
            }
        }

        /// <summary>
        /// Typed as object, so any value, null by default, can be stored alongside the command.
        /// </summary>
        public static readonly BindableProperty ShowItemsCommandParameterProperty = BindableProperty.Create(
            propertyName: nameof(ShowItemsCommandParameter),
            returnType: typeof(object),
            declaringType: typeof(MultilineTextPicker),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);
        #endregion ShowItemsCommandParameter
        #endregion

        #region *** Constructors ***
        public MultilineTextPicker() : base()
        {
        }
        #endregion

        #region *** Methods ***
        /// <summary>
        /// Public, so the platform renderer can ask for a new measure when the text's length changes.
        /// </summary>
        public new void InvalidateMeasure() => base.InvalidateMeasure();
        #endregion
    }
}
