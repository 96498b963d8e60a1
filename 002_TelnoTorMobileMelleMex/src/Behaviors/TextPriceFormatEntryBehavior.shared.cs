namespace TelnoTor.Mobile.MelleMex.Behaviors
{
	using Controls;

	/// <summary>
	/// Class TextPriceFormatEntryBehavior.
	/// Implements the <see cref="TextPriceFormatBehaviorBase{MelleMex.Controls.ExtendedEntry}" />
	/// </summary>
	/// <seealso cref="TextPriceFormatBehaviorBase{MelleMex.Controls.ExtendedEntry}" />
	internal class TextPriceFormatEntryBehavior : TextPriceFormatBehaviorBase<ExtendedEntry>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextPriceFormatEntryBehavior"/> class.
		/// </summary>
		public TextPriceFormatEntryBehavior() : base()
		{
		}
	}
}
