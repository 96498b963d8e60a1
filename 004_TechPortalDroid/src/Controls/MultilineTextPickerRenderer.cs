/*
 * Shows a MultilineTextPicker as an EditText with a right-hand drawable. A tap either runs
 * ShowItemsCommand or opens an AlertDialog list whose choice sets SelectedIndex; with free entry
 * on, typed text goes into SelectedItem with SelectedIndex -1. _textIsPicked marks renderer-set
 * text so TextChanged skips it, _textIsManuallyEntered keeps index changes from overwriting typed
 * text, and _isApplyingTypedText blocks refreshes while typed text is written. The EditText's Tag
 * holds the renderer so the static OnControlClick can route clicks back.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Content.Resources;
using AndroidX.Core.View;
using TelnoTor.Mobile.MelleMex.Controls;
using TelnoTor.Mobile.MelleMex.CrossPlatformServices;
using TelnoTor.Mobile.MelleMex.Extensions;
using TelnoTor.Mobile.MelleMex.Helper;
using TelnoTor.Mobile.MelleMex.Styles;
using System;
using System.ComponentModel;
using System.Linq;
using Android.Views;
using TechPortal.Droid.Listeners;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ColorExtensions = Xamarin.Forms.Platform.Android.ColorExtensions;
using TextView = Android.Widget.TextView;
using View = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(TelnoTor.Mobile.MelleMex.Controls.MultilineTextPicker), typeof(TechPortal.Droid.Controls.MultilineTextPickerRenderer))]
namespace TechPortal.Droid.Controls
{
    internal class MultilineTextPickerRenderer : global::Xamarin.Forms.Platform.Android.ViewRenderer<MultilineTextPicker, DisposableHandledEditText>
    {
        /// <summary>
        /// Dialog opened by OnClick; set to null on dismissal so its DismissEvent handler is
        /// detached only once.
        /// </summary>
        private AlertDialog _dialog;
        private bool _isDisposed;
        /// <summary>
        /// Cached element Title, used as the hint and as the length threshold for hiding it.
        /// </summary>
        private string Placeholder { get; set; }
        private IElementController ElementController => Element;
        /// <summary>
        /// Set by UpdateText just before it assigns Control.Text and cleared by the next
        /// TextChanged, so renderer-set text is not taken as user input.
        /// </summary>
        private bool _textIsPicked;
        /// <summary>
        /// True once the user has typed in free-entry mode; reset when an item is chosen from the
        /// dialog.
        /// </summary>
        private bool _textIsManuallyEntered;
        /// <summary>
        /// True while typed text is being written into the selection properties.
        /// </summary>
        private bool _isApplyingTypedText;

        public MultilineTextPickerRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Unhooks TextChanged and the listeners before base disposal, so the control no longer
        /// calls into a disposed renderer; _isDisposed makes repeat calls do nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_isDisposed)
                {
                    _isDisposed = true;

                    if (Control != null)
                    {
                        Control.TextChanged -= ControlOnTextChanged;
                        RemoveListeners(Control);
                    }

                    if (_dialog != null)
                    {
                        _dialog.DismissEvent -= OnDialogDismissEvent;
                        _dialog = null;
                    }
                }
            }

            base.Dispose(disposing);
        }

        protected override DisposableHandledEditText CreateNativeControl()
        {
            // Tag = this lets OnControlClick find this renderer from the view alone.
            var textField = new DisposableHandledEditText(Context)
            {
                Tag = this
            };

            SetMaxTextLength(Element.MaxTextLength, textField);

            TextEditStyle.SetEditorStyle(textField, this.Element.TextColor.ToAndroid());
            TextEditStyle.SetFontSize(textField, this.Element.FontSize);
            SetPadding(textField);

            int currentResource = ThemeService.IsLight ?
                2131165329 :
                2131165330;

            var drawable1 = ResourcesCompat.GetDrawable(Resources, currentResource, null);
            var height = drawable1.IntrinsicHeight;
            var width = drawable1.IntrinsicWidth;

            // The wrapper reports the inner drawable's intrinsic size. Bounds are set on both,
            // because the wrapper draws the inner drawable at the inner drawable's own bounds.
            var drawable = new GravityCompoundDrawable(drawable1);
            drawable1.SetBounds(0, 0, width, height);
            drawable.SetBounds(0, 0, width, height);
            textField.SetCompoundDrawablesWithIntrinsicBounds(null, null, drawable, null);

            UpdateControlEditable(textField, Element.IsFreeEntryEnabled);
            return textField;
        }

        /// <summary>
        /// Adds half of Dimensions.DefaultControlLeftPadding to the right padding: Right 10 with
        /// DefaultControlLeftPadding 16 becomes 18.
        /// </summary>
        private void SetPadding(EditText editText)
        {
            var padding = ((ExtendedPicker)Element).Padding;
            var newPadding = new Thickness(
                padding.Left,
                padding.Top,
                padding.Right + Dimensions.DefaultControlLeftPadding / 2,
                padding.Bottom);
            TextEditStyle.SetPadding(editText, newPadding);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<MultilineTextPicker> e)
        {
            if (e.NewElement != null)
            {
                if (Control == null)
                {
                    var textField = CreateNativeControl();
                    SetNativeControl(textField);
                }

                UpdatePlaceholder();

                Control.Text = Element?.SelectedItem?.ToString() ?? string.Empty;

                if (Element.SelectedItem != null)
                {
                    // Keeps the hint only when the text is at least as long as the placeholder:
                    // Title "Select a value" (14) with text "Yes" (3) gives null, and a
                    // 20-character text keeps it.
                    Control.Hint = Control.Text.Length < (Placeholder?.Length ?? 0)
                        ? null
                        : Placeholder;
                }

                // Text and hint change the control's size, so the element is measured again.
                this.Element.InvalidateMeasure();

                // Subscribed after the initial text is set, so that assignment does not run the
                // typed-text logic.
                Control.TextChanged += ControlOnTextChanged;
            }

            base.OnElementChanged(e);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // With ShowItemsCommand set, selection is driven externally, so the text is refreshed
            // even while typed text is active, but not while the renderer writes the typed text
            // into the selection. The checks below still run afterwards.
            if (Element.ShowItemsCommand != null && !_isApplyingTypedText)
            {
                if (e.PropertyName == Picker.SelectedItemProperty.PropertyName || e.PropertyName == Picker.SelectedIndexProperty.PropertyName)
                {
                    UpdateText();
                }
            }
            if (e.PropertyName == Picker.TitleProperty.PropertyName)
            {
                UpdatePlaceholder();
                return;
            }
            // While typed text is active, index changes leave the field alone. This also stops the
            // SelectedIndex -1 written by ControlOnTextChanged from erasing what was typed.
            if (e.PropertyName == Picker.SelectedIndexProperty.PropertyName && !_textIsManuallyEntered)
            {
                UpdateText();
                return;
            }
            if (e.PropertyName == Picker.FontSizeProperty.PropertyName)
            {
                TextEditStyle.SetFontSize(Control, Element.FontSize);
                return;
            }
            if (e.PropertyName == MultilineTextPicker.MaxTextLengthProperty.PropertyName)
            {
                SetMaxTextLength(Element.MaxTextLength, Control);
                return;
            }
            if (e.PropertyName == ExtendedPicker.PaddingProperty.PropertyName)
            {
                // Unlike SetPadding at creation, this applies Padding without the extra right-hand
                // space.
                TextEditStyle.SetPadding(Control, ((ExtendedPicker)Element).Padding);
                return;
            }
            if (e.PropertyName == MultilineTextPicker.IsFreeEntryEnabledProperty.PropertyName)
            {
                UpdateControlEditable(Control, Element.IsFreeEntryEnabled);
                return;
            }
            if (e.PropertyName == Picker.TextColorProperty.PropertyName)
            {
                TextEditStyle.SetEditorTextColors(Control, this.Element.TextColor.ToAndroid());
            }
        }

        /// <summary>
        /// Handles taps routed through OnControlClick. An executable ShowItemsCommand takes
        /// precedence; otherwise a dialog is built from Title (or a default title), a Cancel button
        /// and any Items.
        /// </summary>
        public void OnClick()
        {
            if (Element == null)
            {
                return;
            }
            var multilineTextPicker = Element;

            if (multilineTextPicker.ShowItemsCommand != null && multilineTextPicker.ShowItemsCommand.CanExecute(multilineTextPicker.ShowItemsCommandParameter))
            {
                multilineTextPicker.ShowItemsCommand.Execute(multilineTextPicker.ShowItemsCommandParameter);
                return;
            }
            var alert = new AlertDialog.Builder(Context);

            alert.SetTitle(multilineTextPicker.Title ?? NotificationMessages.DefaultPopupTitle);

            alert.SetNegativeButton(global::Android.Resource.String.Cancel, (sender, args) =>
            {
                OnDialogDismiss();
            });

            if (multilineTextPicker.Items != null && multilineTextPicker.Items.Any())
            {
                alert.SetItems(multilineTextPicker.Items.ToArray(), (sender, args) =>
                {
                    // Cleared before SelectedIndex is set, so the resulting property change
                    // reaches UpdateText and shows the chosen item; args.Which indexes Items.
                    _textIsManuallyEntered = false;
                    ElementController.SetValueFromRenderer(Picker.SelectedIndexProperty, args.Which);
                });
            }

            _dialog = alert.Create();
            // Every dismissal goes through OnDialogDismiss, which drops focus.
            _dialog.DismissEvent += OnDialogDismissEvent;
            if (Element.IsSeparatorVisible)
            {
                var listView = _dialog.ListView;
                listView.Divider = new ColorDrawable(AppStyles.ColorSet.MultiLineTextPickerSeparatorColor.ToAndroid());
                listView.DividerHeight = 2;
            }
            _dialog.Show();
        }

        private void ControlOnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Hint and measure update only when the change alters the character count; a change
            // that only deletes (AfterCount 0) restores the placeholder as the hint.
            if (e.BeforeCount != e.AfterCount)
            {
                if (e.AfterCount == 0)
                {
                    Control.Hint = Placeholder;
                }
                else
                {
                    Control.Hint = Control.Text.Length < (Placeholder?.Length ?? 0)
                        ? null
                        : Placeholder;
                }

                this.Element.InvalidateMeasure();
            }

            if (_textIsPicked)
            {
                _textIsPicked = false;
                return;
            }

            // Held for the duration of the writes, so OnElementPropertyChanged skips its
            // ShowItemsCommand-driven UpdateText.
            _isApplyingTypedText = true;
            if (Element.IsFreeEntryEnabled)
            {
                if (_textIsManuallyEntered)
                {
                    SetSelectedItemPropertyFromControlText();
                }
                else
                {
                    // On the first typed change the flag is set before SelectedIndex becomes -1,
                    // so that index change does not call UpdateText and erase the text.
                    _textIsManuallyEntered = true;
                    ElementController.SetValueFromRenderer(Picker.SelectedIndexProperty, -1);
                    SetSelectedItemPropertyFromControlText();
                }
            }
            _isApplyingTypedText = false;
        }

        private void SetSelectedItemPropertyFromControlText()
        {
            try
            {
                // Empty or whitespace-only text is stored as null; exceptions from the write are
                // caught and dropped.
                ElementController.SetValueFromRenderer(Picker.SelectedItemProperty, string.IsNullOrWhiteSpace(Control.Text) ? null : Control.Text);
            }
            catch (Exception)
            {
            }
        }

        private void OnDialogDismissEvent(object sender, EventArgs args)
        {
            OnDialogDismiss();
        }

        /// <summary>
        /// Cancel calls this directly and detaches DismissEvent, so the dismissal that follows does
        /// not run it again. Focus is cleared on both the element and the native view.
        /// </summary>
        private void OnDialogDismiss()
        {
            ElementController?.SetValueFromRenderer(VisualElement.IsFocusedProperty, false);
            if (!Control.IsDisposed)
            {
                Control?.ClearFocus();
            }
            if (_dialog == null)
            {
                return;
            }
            _dialog.DismissEvent -= OnDialogDismissEvent;
            _dialog = null;
        }

        private void UpdateText()
        {
            // Set first, so the TextChanged raised by the assignment below is skipped as
            // renderer-set text. With SelectedIndex -1 or no Items, free entry gives empty text
            // and other modes show SelectedItem; SelectedIndex 2 shows Items[2].
            _textIsPicked = true;
            if (Element.SelectedIndex == -1 || Element.Items == null)
            {
                Control.Text = Element.IsFreeEntryEnabled ? null : Element?.SelectedItem?.ToString();
                return;
            }
            Control.Text = Element.Items[Element.SelectedIndex];
        }

        private void UpdatePlaceholder()
        {
            Placeholder = Element.Title;
            Control.Hint = Placeholder;
        }

        private void SetMaxTextLength(int length, Android.Widget.EditText field)
        {
            // Zero or negative lengths leave the current filters as they are; a positive length
            // replaces all filters with one length filter.
            if (length > 0)
            {
                IInputFilter[] FilterArray = new IInputFilter[1];
                FilterArray[0] = new InputFilterLengthFilter(length);
                field.SetFilters(FilterArray);
            }
        }

        /// <summary>
        /// Editable fields take focus and keyboard input and get a RightDrawableTouchListener.
        /// Non-editable fields are clickable and get a MultilineTextPickerClickListener. Old
        /// listeners are removed first, so only one of the two stays installed.
        /// </summary>
        private void UpdateControlEditable(EditText editText, bool editable)
        {
            editText.Focusable = editable;
            editText.FocusableInTouchMode = editable;
            editText.Clickable = !editable;
            RemoveListeners(editText);
            if (editable)
            {
                editText.SetOnTouchListener(new RightDrawableTouchListener(editText, 50));
            }
            else
            {
                editText.SetOnClickListener(new MultilineTextPickerClickListener(editText));
            }
        }

        private void RemoveListeners(EditText editText)
        {
            editText.SetOnTouchListener(null);
            editText.SetOnClickListener(null);
        }

        /// <summary>
        /// If the clicked EditText has focus, this clears the focus and hides the soft keyboard,
        /// then passes the click to the renderer stored in Tag; it returns true every time.
        /// </summary>
        public static bool OnControlClick(View v)
        {
            if (v is EditText { IsFocused: true } editText)
            {
                editText.ClearFocus();
                var imm = (global::Android.Views.InputMethods.InputMethodManager)global::Android.App.Application.Context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(editText.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
            }

            (v.Tag as MultilineTextPickerRenderer)?.OnClick();
            return true;
        }
    }
}
