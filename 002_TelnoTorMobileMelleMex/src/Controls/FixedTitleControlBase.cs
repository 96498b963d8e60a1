/*
 * Abstract grid control that adds a star-width column and hosts a generic Control view in row 1.
 * The constructor runs CreateControl, AddControl and FinishLayout in that order. An override of
 * CreateControl must therefore assign Control before AddControl places it, and these overrides run
 * before any subclass constructor body. ShouldTruncateText switches a Label control between tail
 * truncation and word wrap.
 */
using Xamarin.Forms;

namespace TelnoTor.Mobile.MelleMex.Controls
{
    public abstract class FixedTitleControlBase<TView> : FixedTitle where TView : View
    {
        public static readonly BindableProperty ShouldTruncateTextProperty =
            BindableProperty.Create(nameof(ShouldTruncateText), typeof(bool), typeof(FixedTitleControlBase<TView>), false, BindingMode.TwoWay, propertyChanged: ShouldTruncateTextPropertyChanged);

        TView _control;

        public bool ShouldTruncateText
        {
            get => (bool)GetValue(ShouldTruncateTextProperty);
            set
            {
                if (ShouldTruncateText == value)
                {
                    return;
                }
                SetValue(ShouldTruncateTextProperty, value);
                OnPropertyChanged();
            }
        }

        static void ShouldTruncateTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var oldBool = (bool)oldValue;
            var newBool = (bool)newValue;
            if (oldBool == newBool)
            {
                return;
            }

            // Only a Label control is affected, and other view types ignore the flag. With the
            // default false, a Label keeps its own line break mode until the flag first changes.
            if (((FixedTitleControlBase<TView>)bindable).Control is Label label)
            {
                label.LineBreakMode = newBool
                    ? LineBreakMode.TailTruncation
                    : LineBreakMode.WordWrap;
            }
        }

        public TView Control
        {
            get => _control;
            set
            {
                if (Equals(_control, value))
                {
                    return;
                }
                _control = value;
                OnPropertyChanged();
            }
        }

        protected FixedTitleControlBase()
        {
            CreateControl();
            AddControl();
            FinishLayout();
        }

        protected abstract void CreateControl();

        protected override void AddColumns()
        {
            base.AddColumns();

            // Added after the base columns, this column takes the remaining width.
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });
        }

        protected virtual void AddControl()
        {
            Grid.SetRow(Control, 1);

            SetControlColumn();

            Children.Add(Control);
        }

        /// <summary>
        /// Column 1 by default. Subclasses that insert columns override this.
        /// </summary>
        protected virtual void SetControlColumn() => Grid.SetColumn(Control, 1);

        protected virtual void FinishLayout()
        {
            FinishRowLayout();
            FinishColumnLayout();
        }

        /// <summary>
        /// Empty hooks for subclasses, called from FinishLayout at the end of construction.
        /// </summary>
        protected virtual void FinishRowLayout()
        {

        }
        protected virtual void FinishColumnLayout()
        {

        }
    }
}
