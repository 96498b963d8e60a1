namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class TextDecimalFormatBehavior.
	/// Implements the <see cref="DecimalTextFormatBehaviorBase{MelleMex.Controls.ExtendedEntry}" />
	/// </summary>
	/// <seealso cref="DecimalTextFormatBehaviorBase{MelleMex.Controls.ExtendedEntry}" />
	internal class TextDecimalFormatBehavior : DecimalTextFormatBehaviorBase<ExtendedEntry>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextDecimalFormatBehavior"/> class.
		/// </summary>
		public TextDecimalFormatBehavior() : base()
		{
		}
	}
}
