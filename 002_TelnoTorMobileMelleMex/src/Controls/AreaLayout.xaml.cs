/*
 * Builds a StackLayout that carries its own header, a FixedTitleWithButton, whose title, button
 * command, command parameter, button visibility and own visibility follow this layout's five
 * bindable properties. The constructor runs InitializeComponent and then AddHeader. AddHeader
 * points the header's BindingContext at the layout itself, so setting a property here, by code or
 * by binding, flows on to the header.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaLayout : StackLayout
    {
        #region - Bindable Properties -

        /// <summary>
        /// No default value is given, so the header's title stays null until Title is set or bound.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(AreaLayout));
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                // An ordinal comparison means a string differing only in case still counts as a
                // change and is stored.
                if (!string.Equals(Title, value, StringComparison.Ordinal))
                {
                    SetValue(TitleProperty, value);
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        public static readonly BindableProperty ActionsCommandProperty = BindableProperty.Create("ActionsCommand", typeof(ICommand), typeof(AreaLayout));
        public ICommand ActionsCommand
        {
            get { return (ICommand)GetValue(ActionsCommandProperty); }
            set
            {
                // The static object.Equals treats two nulls as equal, so clearing an already empty
                // command does nothing.
                if (!Equals(ActionsCommand, value))
                {
                    SetValue(ActionsCommandProperty, value);
                    OnPropertyChanged(nameof(ActionsCommand));
                }
            }
        }

        public static readonly BindableProperty ActionsCommandParameterProperty = BindableProperty.Create("ActionsCommandParameter", typeof(object), typeof(AreaLayout));
        public object ActionsCommandParameter
        {
            get { return GetValue(ActionsCommandParameterProperty); }
            set
            {
                if (!Equals(ActionsCommandParameter, value))
                {
                    SetValue(ActionsCommandParameterProperty, value);
                    OnPropertyChanged(nameof(ActionsCommandParameter));
                }
            }
        }

        /// <summary>
        /// Defaults to true, so the header button shows unless this is set to false.
        /// </summary>
        public static readonly BindableProperty ShowActionsIconProperty = BindableProperty.Create("ShowActionsIcon", typeof(bool), typeof(AreaLayout), true);
        public bool ShowActionsIcon
        {
            get { return (bool)GetValue(ShowActionsIconProperty); }
            set
            {
                if (ShowActionsIcon != value)
                {
                    SetValue(ShowActionsIconProperty, value);
                    OnPropertyChanged(nameof(ShowActionsIcon));
                }
            }
        }

        /// <summary>
        /// Defaults to true. It is bound to the header's IsVisible, so false hides only the header
        /// row and leaves the other children in place.
        /// </summary>
        public static readonly BindableProperty IsHeaderVisibleProperty = BindableProperty.Create("IsHeaderVisible", typeof(bool), typeof(AreaLayout), true);

        public bool IsHeaderVisible
        {
            get { return (bool)GetValue(IsHeaderVisibleProperty); }
            set
            {
                if (IsHeaderVisible != value)
                {
                    SetValue(IsHeaderVisibleProperty, value);
                    OnPropertyChanged(nameof(IsHeaderVisible));
                }
            }
        }

        #endregion

        public AreaLayout()
        {
            // AddHeader runs after this, so the header is appended after any children that
            // InitializeComponent creates.
            InitializeComponent();

            AddHeader();
        }

        /// <summary>
        /// This is called from the base constructor. An override therefore runs before the derived
        /// constructor body, and if it skips base.AddHeader no header is added.
        /// </summary>
        protected virtual void AddHeader()
        {
            // With the layout as BindingContext, the property-name paths below resolve against
            // this layout, not against the page's data.
            var header = new FixedTitleWithButton
            {
                BindingContext = this,
            };

            header.SetStyleWithClass(StyleKeys.AreaLayoutTitleStyle);
            header.SetBinding(FixedTitleWithButton.TitleProperty, nameof(Title));
            header.SetBinding(FixedTitleWithButton.CommandProperty, nameof(ActionsCommand));
            header.SetBinding(FixedTitleWithButton.CommandParameterProperty, nameof(ActionsCommandParameter));
            header.SetBinding(FixedTitleWithButton.IsButtonVisibleProperty, nameof(ShowActionsIcon));
            header.SetBinding(FixedTitleWithButton.IsVisibleProperty, nameof(IsHeaderVisible));

            // Children.Add appends, so the header ends up last among the children present at this
            // point.
            Children.Add(header);
        }
    }
}
