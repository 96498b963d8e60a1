namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class MaxLengthEditorBehavior.
	/// Implements the <see cref="MaxLengthGenericInputBehavior{MelleMex.Controls.FixedTitleEditor}" />
	/// </summary>
	/// <seealso cref="MaxLengthGenericInputBehavior{MelleMex.Controls.FixedTitleEditor}" />
	internal class MaxLengthEditorBehavior : MaxLengthGenericInputBehavior<FixedTitleEditor>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MaxLengthEditorBehavior" /> class.
		/// </summary>
		public MaxLengthEditorBehavior() : base()
		{
		}
	}
}
