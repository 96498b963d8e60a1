namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using System;
	using Controls;

	/// <summary>
	/// Class ExtendedEditorValidator.
	/// Implements the <see cref="ValidationBehaviorBase{MelleMex.Controls.ExtendedEditor}" />
	/// </summary>
	/// <seealso cref="ValidationBehaviorBase{MelleMex.Controls.ExtendedEditor}" />
	internal class ExtendedEditorValidator : ValidationBehaviorBase<ExtendedEditor>
	{
		#region Properties

		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
		public override bool IsValid => !string.IsNullOrWhiteSpace(control?.Text);

		#endregion Properties

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedEditorValidator"/> class.
		/// </summary>
		public ExtendedEditorValidator() : base()
		{
		}

		#endregion Construction

		#region Events

		/// <summary>
		/// Needs control set before any add or remove, since both dereference it without a null
		/// check.
		/// </summary>
		public override event EventHandler ValueChanged
		{
			// The handler passed in is not stored; each add hooks Bindable_ValueChanged to the
			// editor's TextChanged, and each remove unhooks it.
			add => control.TextChanged += Bindable_ValueChanged;
			remove => control.TextChanged -= Bindable_ValueChanged;
		}

		#endregion Events
	}
}
