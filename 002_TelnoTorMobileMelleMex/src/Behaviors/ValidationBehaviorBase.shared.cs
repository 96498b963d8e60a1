namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using System;
	using Styles;
	using Xamarin.Forms;

	/// <summary>
	/// Base of the required-field validators: checks the attached control whenever its value changes
	/// or a page calls Validate, and shows the result on TargetLabel, Caption while valid and
	/// ErrorCaption in the error style while not.
	/// </summary>
	/// <typeparam name="TControl">The control the validator is attached to.</typeparam>
	public abstract class ValidationBehaviorBase<TControl> : Behavior<TControl>, IValidate where TControl : BindableObject
	{
		#region Fields

		/// <summary>
		/// The attached control; null while the behaviour is not attached.
		/// </summary>
		protected TControl control;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Text shown on TargetLabel while the value is valid.
		/// </summary>
		public string Caption { get; set; }

		/// <summary>
		/// Text shown on TargetLabel while the value is not valid.
		/// </summary>
		public string ErrorCaption { get; set; }

		/// <summary>
		/// The caption label above the control that shows the validation state.
		/// </summary>
		public Label TargetLabel { get; set; }

		/// <summary>
		/// Gets a value indicating whether the control's current value is valid.
		/// </summary>
		public abstract bool IsValid { get; }

		#endregion Properties

		#region Events

		/// <summary>
		/// Raised when the control's value changes; each validator hooks it to its control's own
		/// change event.
		/// </summary>
		public abstract event EventHandler ValueChanged;

		#endregion Events

		#region Methods

		/// <summary>
		/// Checks the value and shows the outcome on TargetLabel.
		/// </summary>
		/// <returns><c>true</c> if the value is valid; otherwise, <c>false</c>.</returns>
		public bool Validate()
		{
			var isValid = IsValid;

			if (TargetLabel != null)
			{
				TargetLabel.Text = isValid ? Caption : ErrorCaption;
				// Without an explicit style the caption label's implicit style applies again.
				TargetLabel.Style = isValid ? null : AppStyles.GetStyle(StyleKeys.CaptionErrorLabelStyle);
			}

			return isValid;
		}

		/// <summary>
		/// Validates again on each change of the control's value.
		/// </summary>
		protected void Bindable_ValueChanged(object sender, EventArgs e)
		{
			Validate();
		}

		/// <summary>
		/// Takes the control, shows the caption and starts listening for value changes.
		/// </summary>
		protected override void OnAttachedTo(TControl bindable)
		{
			base.OnAttachedTo(bindable);

			control = bindable;

			if (TargetLabel != null)
			{
				TargetLabel.Text = Caption;
			}

			ValueChanged += Bindable_ValueChanged;
		}

		/// <summary>
		/// Stops listening and lets go of the control.
		/// </summary>
		protected override void OnDetachingFrom(TControl bindable)
		{
			ValueChanged -= Bindable_ValueChanged;

			control = null;

			base.OnDetachingFrom(bindable);
		}

		#endregion Methods
	}
}
