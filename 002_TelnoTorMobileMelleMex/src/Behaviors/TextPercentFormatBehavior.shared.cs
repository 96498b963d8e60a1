namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class TextPercentFormatBehavior.
	/// Implements the <see cref="TextPercentFormatBehaviorBase{MelleMex.Controls.ExtendedEntry}" />
	/// </summary>
	/// <seealso cref="TextPercentFormatBehaviorBase{MelleMex.Controls.ExtendedEntry}" />
	internal class TextPercentFormatBehavior : TextPercentFormatBehaviorBase<ExtendedEntry>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextPercentFormatBehavior"/> class.
		/// </summary>
		public TextPercentFormatBehavior() : base()
		{
		}
	}
}
