namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Xamarin.Forms;

	/// <summary>
	/// Class MaxLengthGenericInputBehavior.
	/// Implementa los <see cref="GenericInputBehaviorBase{TInput}" />
	/// </summary>
	/// <typeparam name="TInput">The type of the t input.</typeparam>
	/// <seealso cref="GenericInputBehaviorBase{TInput}" />
	internal class MaxLengthGenericInputBehavior<TInput> : GenericInputBehaviorBase<TInput> where TInput : BindableObject, Controls.ITextInput
	{
		#region Bindable Properties

		/// <summary>
		/// The maximum length property
		/// </summary>
		public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
			nameof(MaxLength),
			typeof(int),
			typeof(MaxLengthGenericInputBehavior<TInput>),
			0,
			BindingMode.OneWay);

		#endregion Bindable Properties

		#region Properties

		/// <summary>
		/// Gets the maximum length.
		/// </summary>
		/// <value>The maximum length.</value>
		public int MaxLength
		{
			get => (int)GetValue(MaxLengthProperty);
			set
			{
				if (MaxLength == value)
				{
					return;
				}

				SetValue(MaxLengthProperty, value);
				OnPropertyChanged(nameof(MaxLength));
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Entradas the acción.
		/// </summary>
		/// <param name="input">The input.</param>
		/// <param name="newTextValue">The nuevo valor de texto.</param>
		/// <param name="safeValue">The seguro valor.</param>
		protected override void InputAction(Controls.ITextInput input, string newTextValue, string safeValue)
		{
			// Runs only after the base wait, so over-long text stays visible until then. With
			// MaxLength 4, 'ABCDEF' becomes 'ABCD'. The default of 0 empties any text.
			if (!string.IsNullOrEmpty(newTextValue) && newTextValue.Length > MaxLength)
			{
				// A negative MaxLength makes Substring throw. The base catches and reports it.
				input.Text = (newTextValue).Substring(0, MaxLength);
			}
		}

		#endregion Methods
	}
}
