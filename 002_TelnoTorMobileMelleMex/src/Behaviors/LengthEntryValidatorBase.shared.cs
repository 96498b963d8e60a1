namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Xamarin.Forms;

	/// <summary>
	/// Class LengthEntryValidatorBase.
	/// Implements the <see cref="Xamarin.Forms.Behavior{TInput}" />
	/// </summary>
	/// <typeparam name="TInput">The type of the t input.</typeparam>
	/// <seealso cref="Xamarin.Forms.Behavior{TInput}" />
	internal class LengthEntryValidatorBase<TInput> : Behavior<TInput> where TInput : BindableObject, Controls.ITextInput
	{
		#region Local Attributes

		/// <summary>
		/// False until the first focus. The original background is captured only while this is
		/// false.
		/// </summary>
		private bool _edited;
		/// <summary>
		/// Captured on the first focus and put back on every focus.
		/// </summary>
		private Color _backgroundColor;
		private bool isErrorVisible;

		#endregion Local Attributes

		#region Bindable Properties

		/// <summary>
		/// The is valid property key
		/// </summary>
		private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly(
			nameof(IsValid),
			typeof(bool),
			typeof(LengthEntryValidator),
			false);

		/// <summary>
		/// The is error visible property key
		/// </summary>
		private static readonly BindablePropertyKey IsErrorVisiblePropertyKey = BindableProperty.CreateReadOnly(
			nameof(IsErrorVisible),
			typeof(bool),
			typeof(LengthEntryValidator),
			false);

		/// <summary>
		/// The is valid property
		/// </summary>
		public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

		/// <summary>
		/// The is error visible property
		/// </summary>
		public static readonly BindableProperty IsErrorVisibleProperty = IsErrorVisiblePropertyKey.BindableProperty;

		/// <summary>
		/// The length property
		/// </summary>
		public static readonly BindableProperty LengthProperty = BindableProperty.Create(
			nameof(Length),
			typeof(int),
			typeof(LengthEntryValidator),
			0,
			BindingMode.OneWay);

		#endregion Bindable Properties

		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public bool IsValid
		{
			get => (bool)GetValue(IsValidProperty);

			private set
			{
				if (IsValid == value)
				{
					return;
				}

				SetValue(IsValidPropertyKey, value);
				OnPropertyChanged(nameof(IsValid));
			}
		}

		/// <summary>
		/// Gets the is error visible.
		/// </summary>
		/// <value><c>true</c> if [is error visible]; otherwise, <c>false</c>.</value>
		public bool IsErrorVisible
		{
			get => isErrorVisible;
			set
			{
				if (isErrorVisible == value)
				{
					return;
				}

				isErrorVisible = value;
				OnPropertyChanged(nameof(IsErrorVisible));
			}
		}

		/// <summary>
		/// Gets the length.
		/// </summary>
		/// <value>The length.</value>
		public int Length
		{
			get => (int)GetValue(LengthProperty);
			set
			{
				if (Length == value)
				{
					return;
				}

				SetValue(LengthProperty, value);
				OnPropertyChanged(nameof(Length));
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Executed when the <see cref="T:Xamarin.Forms.Behavior" /> has been attached to a <see cref="Xamarin.Forms.VisualElement" />. This method can be used to add additional setup code.
		/// </summary>
		/// <param name="bindable">The object to which the <see cref="T:Xamarin.Forms.Behavior" /> was attached.</param>
		protected override void OnAttachedTo(TInput bindable)
		{
			// Validation runs only on unfocus, so IsValid keeps its default false until the field
			// has lost focus once.
			bindable.Unfocused += Bindable_Unfocused;
			bindable.Focused += Bindable_Focused;
		}

		/// <summary>
		/// Handles the Focused event of the Bindable control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="FocusEventArgs" /> instance containing the event data.</param>
		private void Bindable_Focused(object sender, FocusEventArgs e)
		{
			// Captured only on the first focus, so a color set later is never taken as the
			// original.
			if (!_edited && sender is Controls.ITextInput entry)
			{
				_backgroundColor = entry.BackgroundColor;
			}

			// Focus hides the error until the next unfocus checks again.
			IsErrorVisible = false;
			_edited = true;

			if (sender is Controls.ITextInput i)
			{
				// Restores the captured background on every focus.
				i.BackgroundColor = _backgroundColor;
			}
		}

		/// <summary>
		/// Handles the Unfocused event of the Bindable control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="FocusEventArgs" /> instance containing the event data.</param>
		private void Bindable_Unfocused(object sender, FocusEventArgs e)
		{
			// Only an Entry sender is measured. Any other sender, or null text, makes IsValid
			// false.
			var entry = sender as Entry;

			// An exact match is required. With Length 5, '12345' passes while '1234' and '123456'
			// fail. The default Length 0 accepts only empty text.
			IsValid = entry?.Text?.Length == Length;
			// The error shows only after a focus has set _edited, so an unfocus with no earlier
			// focus never shows it.
			IsErrorVisible = _edited && !IsValid;
		}

		/// <summary>
		/// Executed when the <see cref="T:Xamarin.Forms.Behavior" /> has been detached from a <see cref="Xamarin.Forms.VisualElement" />. This method can be used to add additional tear-down code.
		/// </summary>
		/// <param name="bindable">The object from which the <see cref="T:Xamarin.Forms.Behavior" /> was removed.</param>
		protected override void OnDetachingFrom(TInput bindable)
		{
			bindable.Unfocused -= Bindable_Unfocused;
			bindable.Focused -= Bindable_Focused;
		}

		#endregion Methods
	}
}
