/*
 * Adds a clear button to native text inputs. When attached, the effect puts a text watcher on the
 * EditText and a focus-loss handler on the element. While the field is focused and has text, the
 * watcher shows the clear icon, installs a touch listener and widens the right padding once. A tap
 * released over the icon area empties the text. Losing focus removes the icon.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Tabs;
using TelnoTor.Mobile.MelleMex.Styles;
using TechPortal.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TextView = Android.Widget.TextView;

// 002's routing effects ask for "TechPortal.<effect name>"; the group is named once for the assembly.
[assembly: Xamarin.Forms.ResolutionGroupName("TechPortal")]
[assembly: Xamarin.Forms.ExportEffect(typeof(TechPortal.Droid.Effects.ClearEntryEffect), "ClearEntryEffect")]
namespace TechPortal.Droid.Effects
{
    public class ClearEntryEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            ConfigureControl();
        }

        protected override void OnDetached()
        {
            if (Element is VisualElement element)
                element.Unfocused -= Elem_Unfocused;
        }

        private void ConfigureControl()
        {
            // The watcher is created once per attach and holds on to this EditText.
            if (Control is EditText editText)
                editText.AddTextChangedListener(new OnTextChangedListener(editText));

            if (Element is VisualElement element)
                element.Unfocused += Elem_Unfocused;
        }

        /// <summary>
        /// Runs on focus loss. It removes every compound drawable so the clear icon disappears even
        /// though text remains.
        /// </summary>
        private void Elem_Unfocused(object sender, FocusEventArgs e)
        {
            if (Control is EditText txt)
                txt.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, 0);
        }
    }

    public class OnTextChangedListener : Java.Lang.Object, ITextWatcher
    {
        EditText _editText;
        /// <summary>
        /// True while the extra right padding is not applied. This lets the padding be added once
        /// and removed once, instead of growing on every keystroke.
        /// </summary>
        bool isNotPaddingAdded = true;
        public OnTextChangedListener(EditText editText)
        {
            _editText = editText;
        }

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            // Half of the default left padding minus 2, converted from dp to pixels. For example,
            // a padding value of 20 gives 8 dp, and at density 2 that becomes 16 px.
            int paddingInPixels = LayoutHelper.GetPixels(Dimensions.DefaultControlLeftPadding / 2d - 2d);

            // The icon shows while any text remains, whether characters were inserted or deleted.
            if (s.Length() != 0 && _editText.IsFocused)
            {
                _editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.clearEntryBtn, 0);
                _editText.SetOnTouchListener(new OnDrawableTouchListener());
                // Only the first change that shows the icon adds the padding. Later keystrokes add
                // 0 because the flag is already false.
                _editText.SetPadding(_editText.PaddingLeft, _editText.PaddingTop, _editText.PaddingRight + (isNotPaddingAdded ? paddingInPixels : 0), _editText.PaddingBottom);
                isNotPaddingAdded = false;
            }
            else
            {
                _editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, 0);
                // Takes the padding back only if it was added earlier, so emptying an already
                // empty field leaves the padding unchanged.
                _editText.SetPadding(_editText.PaddingLeft, _editText.PaddingTop, _editText.PaddingRight - (isNotPaddingAdded ? 0 : paddingInPixels), _editText.PaddingBottom);
                isNotPaddingAdded = true;
            }
        }
    }

    public class OnDrawableTouchListener : Java.Lang.Object, global::Android.Views.View.IOnTouchListener
    {
        public bool OnTouch(global::Android.Views.View v, MotionEvent e)
        {
            // Reacts only to the finger lifting. Down and move events return false, so normal
            // cursor handling goes on.
            if (v is EditText editText && e.Action == MotionEventActions.Up)
            {
                if (editText.Text != null)
                    editText.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.clearEntryBtn, 0);

                // Index 2 of GetCompoundDrawables is the right-side drawable, the one the clear
                // icon occupies.
                if (editText.GetCompoundDrawables()[2] != null)
                {
                    int clearButtonWidth = editText.GetCompoundDrawables()[2].Bounds.Width();
                    float eventX = e.GetX();
                    int paddingRight = editText.PaddingRight;
                    // Uses the view's Width, so the area is view-relative like eventX.
                    int clearButtonArea = editText.Width - paddingRight;

                    // The hit zone runs from twice the icon width left of the right padding edge
                    // up to that edge. For example, width 600, right padding 40 and icon width 48
                    // give the range 464 to 560.
                    if (editText.IsFocused && eventX >= (clearButtonArea - (2 * clearButtonWidth)) && eventX <= clearButtonArea)
                    {
                        editText.Text = string.Empty;
                        // Returning true consumes the tap, so it does not also move the cursor.
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
