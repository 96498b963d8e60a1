namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using System;
	using Controls;

	/// <summary>
	/// Class FixedSwitchValidator.
	/// Implements the <see cref="ValidationBehaviorBase{MelleMex.Controls.FixedTitleYesNoSwitchControl}" />
	/// </summary>
	/// <seealso cref="ValidationBehaviorBase{MelleMex.Controls.FixedTitleYesNoSwitchControl}" />
	internal class FixedSwitchValidator : ValidationBehaviorBase<FixedTitleYesNoSwitchControl>
	{
		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public override bool IsValid => control?.IsToggled != null;

		#endregion Properties

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="FixedSwitchValidator"/> class.
		/// </summary>
		public FixedSwitchValidator() : base()
		{
		}

		#endregion Construction

		#region Events

		/// <summary>
		/// Subscribers go straight onto the control's Toggled event. Needs control set before any
		/// add or remove, since both dereference it without a null check.
		/// </summary>
		public override event EventHandler ValueChanged
		{
			add => control.Toggled += value;
			remove => control.Toggled -= value;
		}

		#endregion Events
	}
}
