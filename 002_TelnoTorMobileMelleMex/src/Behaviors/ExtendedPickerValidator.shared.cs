namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using System;
	using Controls;

	/// <summary>
	/// Class ExtendedPickerValidator.
	/// Implements the <see cref="ValidationBehaviorBase{MelleMex.Controls.ExtendedPicker}" />
	/// </summary>
	/// <seealso cref="ValidationBehaviorBase{MelleMex.Controls.ExtendedPicker}" />
	internal class ExtendedPickerValidator : ValidationBehaviorBase<ExtendedPicker>
	{
		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public override bool IsValid => !string.IsNullOrWhiteSpace(control?.SelectedItem?.ToString());

		#endregion Properties

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedPickerValidator"/> class.
		/// </summary>
		public ExtendedPickerValidator() : base()
		{
		}

		#endregion Construction

		#region Events

		/// <summary>
		/// Subscribers go straight onto the picker's SelectedItemChanged, so they get its sender
		/// and arguments. Needs control set first; add and remove dereference it without a null
		/// check.
		/// </summary>
		public override event EventHandler ValueChanged
		{
			add => control.SelectedItemChanged += value;
			remove => control.SelectedItemChanged -= value;
		}

		#endregion Events
	}
}
